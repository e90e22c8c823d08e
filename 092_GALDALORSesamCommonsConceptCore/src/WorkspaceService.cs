/*
 * Manages the concept tree of the current workspace: clipboard copy and paste, copying a concept
 * to a position, creating and deleting concepts, archiving files, exporting and importing concept
 * templates, and running script command files. Most mutating methods first build a script command
 * string with the workspace's script builder, then make the change inside an UndoTransactionScope
 * labelled with that command. Duplicates come from an XML round trip through the serialization
 * service. Pasted, copied and imported concepts pass through AddConcept, which gives them fresh
 * Ids and a unique name, adds them and publishes ConceptAddedMessage. An ApplicationExitedMessage
 * subscription closes the workspace on exit.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    using GALDALOR.BRIX.Rules.CodeGen;
    using GALDALOR.BRIX.Scripting;
    using GALDALOR.Commons.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.Core;
    using GALDALOR.Sesam.Commons.IO;
    using ScriptException = GALDALOR.BRIX.Scripting.ScriptException;

    /// <summary>The default workspace service implementation.</summary>
    /// <remarks>
    /// The <c>WorkspaceService</c> waits for the relevant <seealso cref="ApplicationExitedMessage"/>
    /// indicating that the application is exiting. Upon receipt hereof, the service will
    /// close the currently opened workspace.
    /// </remarks>
    [NotDocumented]
    public class WorkspaceService : WorkspaceServiceBase
    {
        private readonly IArchivingService archivingService;
        private readonly IChangeNotificationService changeNotificationService;
        private readonly IClipboardService clipboardService;
        private readonly IProcessService processService;
        private readonly IApplicationConstants applicationConstants;
        /// <summary>
        /// Built in the constructor from the clipboard and serialization services. CanPaste and
        /// Paste read concepts through it, while Copy writes serialized XML to clipboardService
        /// directly.
        /// </summary>
        private readonly ConceptClipboard conceptClipboard;

        /// <summary>
        /// One serializer for ConceptTemplate, shared by ExportAsTemplate and
        /// ImportConceptTemplate, so both use the same XML shape.
        /// </summary>
        private readonly XmlSerializer conceptTemplateXmlSerializer = new XmlSerializer(typeof(ConceptTemplate));

        /// <summary>Initializes a new instance of the <see cref="WorkspaceService"/> class.</summary>
        /// <param name="containerFacade">The container facade.</param>
        /// <param name="objectFactory">The object factory.</param>
        /// <param name="serializationService">The serialization service.</param>
        /// <param name="journalService">The journal service.</param>
        /// <param name="outputService">The output service.</param>
        /// <param name="exceptionHandler">The exception handler.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="undoRedoService">The undo/redo service.</param>
        /// <param name="changeNotificationService">The change notification service.</param>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="preferencesService">Provides access to user preferences.</param>
        /// <param name="applicationConstants">Constant values related to the running application.</param>
        /// <param name="archivingService">The archiving service.</param>
        /// <param name="processService">The process service.</param>
        /// <param name="messageBoxService">The message Box Service.</param>
        /// <param name="clipboardService">Provides access to the clipboard.</param>
        /// <param name="recentWorkspacesService">Handles the storing, and retrieving, of recently used
        ///     workspace files.</param>
        /// <param name="javaScriptExportService">Service used to export recorded JavaScript commands.</param>
        public WorkspaceService(
            IContainerFacade containerFacade,
            IObjectFactory objectFactory,
            ISerializationService serializationService,
            IJournalService journalService,
            IOutputService outputService,
            IExceptionHandler exceptionHandler,
            IEventAggregator eventAggregator,
            IUndoRedoService undoRedoService,
            IChangeNotificationService changeNotificationService,
            ILocalizationService localizationService,
            IPreferencesService preferencesService,
            IApplicationConstants applicationConstants,
            IArchivingService archivingService,
            IProcessService processService,
            IMessageBoxService messageBoxService,
            IClipboardService clipboardService,
            IRecentWorkspacesService recentWorkspacesService,
            IJavaScriptExportService javaScriptExportService)
            : base(
                  containerFacade,
                  objectFactory,
                  serializationService,
                  journalService,
                  outputService,
                  eventAggregator,
                  undoRedoService,
                  exceptionHandler,
                  localizationService,
                  preferencesService,
                  messageBoxService,
                  recentWorkspacesService,
                  javaScriptExportService)
        {
            this.changeNotificationService = changeNotificationService;
            this.applicationConstants = applicationConstants;
            this.archivingService = archivingService;
            this.processService = processService;
            this.clipboardService = clipboardService;

            // After this subscription, HandleApplicationExited closes the workspace once the
            // application reports it has exited.
            eventAggregator.Subscribe<ApplicationExitedMessage>(HandleApplicationExited);
            conceptClipboard = new ConceptClipboard(clipboardService, serializationService);
        }

        /// <summary>Gets the extension used for workspace files.</summary>
        /// <value>The extension.</value>
        protected override string WorkspaceExtension
        {
            get
            {
                // The extension comes from the application constants, so each application sets its
                // own workspace file type.
                return applicationConstants.WorkspaceExtension;
            }
        }

        /// <summary>
        /// Collects the existing files of every IArchiveFileProvider in the workspace tree, each
        /// tagged with a folder derived from its concept path, and writes them into one archive at
        /// fileName. With no open workspace it throws ConceptException. Write failures are traced,
        /// not rethrown.
        /// </summary>
        public override void Archive(string fileName)
        {
            IWorkspace currentWorkspace = GetCurrentWorkspace();
            if (currentWorkspace == null)
            {
                throw new ConceptException(this.FormatLocalizedString<WorkspaceServiceBase>(WorkspaceServiceBase.LocalizationKeys.NoWorkspaceIsActive), null);
            }

            List<ArchiveFile> archiveFiles = new List<ArchiveFile>();
            foreach (IArchiveFileProvider provider in currentWorkspace.GetDescendants<IArchiveFileProvider>(true))
            {
                // The cast requires every archive file provider to be a Concept; any other
                // provider throws InvalidCastException here, before any file is written.
                Concept conceptProvider = (Concept)provider;
                // Turns the concept path into an archive folder, e.g. "/Root/Chart/" is trimmed to
                // "Root/Chart" and becomes "Root\Chart".
                string path = conceptProvider.GetShortConceptPath().Trim('/').Replace('/', '\\');
                archiveFiles.AddRange(provider
                    .GetArchiveFiles()
                    .Where(File.Exists)
                    .Select(inputFile => new ArchiveFile(inputFile, path)));
            }

            try
            {
                // Create truncates an existing file, so a shorter archive leaves no old bytes at
                // the end.
                using (Stream stream = File.Create(fileName))
                {
                    archivingService.Archive(stream, archiveFiles);
                }

                this.TraceLine();
                this.TraceLocalizedLine<WorkspaceServiceBase>(WorkspaceServiceBase.LocalizationKeys.WorkspaceArchived, fileName);
                // Reached only when the archive was written without an exception, so the file
                // location is shown only on success.
                processService.ExploreFile(fileName);
            }
            catch (Exception ex)
            {
                // Any failure is traced and the method returns normally, so callers never see an
                // exception from writing.
                this.TraceException(ex);
            }
        }

        /// <summary>
        /// Returns true only when the target is a CompositeConcept, the clipboard yields a concept,
        /// the target accepts that concept's type and, if the clipboard object is a Concept,
        /// CanBeAddedTo also agrees. An IConcept that is not a Concept passes on the type check
        /// alone.
        /// </summary>
        public override bool CanPaste(ICompositeConcept target)
        {
            CompositeConcept targetConcept = target as CompositeConcept;
            IConcept concept = conceptClipboard.GetConceptFromClipboard();
            if (concept == null || targetConcept == null)
            {
                return false;
            }

            if (!targetConcept.CanAdd(concept.GetType()))
            {
                return false;
            }

            Concept conceptIsConcept = concept as Concept;
            return conceptIsConcept == null || conceptIsConcept.CanBeAddedTo(targetConcept);
        }

        /// <summary>
        /// Only the first source concept is recorded in the command and placed on the clipboard.
        /// The rest of the list is ignored.
        /// </summary>
        public override void Copy(IEnumerable<IConcept> sources)
        {
            if (sources == null)
            {
                throw new ArgumentNullException("sources");
            }

            List<IConcept> concepts = sources.ToList();

            IScriptBuilder scriptBuilder = GetCurrentWorkspace().GetScriptBuilder();
            string command =
                scriptBuilder.InvokeMethod(
                    null,
                    null,
                    ExpressionUtilities.GetName(() => Copy(concepts)),
                    concepts.First());

            // The transaction holds no model change; it is opened and completed only to record the
            // copy command.
            using (var scope = new UndoTransactionScope(GetCurrentWorkspace().GetUndoRedoService(), command, null))
            {
                scope.Complete();
            }

            // Journal recording is suspended for the serialization and the clipboard write.
            using (JournalService.Suspend())
            {
                try
                {
                    var serializedXml = GetSerializedXml(concepts.FirstOrDefault()); 
                    clipboardService.SetText(serializedXml);
                }
                catch (InvalidOperationException e)
                {
                    // If serialization throws this exception type, SetText is never reached, so
                    // the clipboard keeps what it held before.
                    this.TraceException(e);
                }
            }
        }

        /// <summary>
        /// parentConcept must be a CompositeConcept, or the cast throws. A given name is made
        /// unique by the parent; without one, the parent suggests a name from the type. Unlike
        /// AddConcept, this does not reassign Ids or call parent.Add; the parent is passed to the
        /// object factory instead.
        /// </summary>
        public override IConcept CreateConcept(Type type, IConcept parentConcept, string name = null)
        {
            var parent = (CompositeConcept)parentConcept;

            string newName = name != null ? 
                parent.SuggestConceptName(name) : 
                parent.SuggestConceptName(type);
            var concept = (Concept)ObjectFactory.CreateObject(type, parent, newName);
            OnAdded(concept);
            return concept;
        }

        /// <summary>
        /// Adds a deep copy of concept to target and moves it to the requested index, all as one
        /// undoable command.
        /// </summary>
        public override void Copy(IConcept concept, ICompositeConcept target, int index)
        {
            IScriptBuilder scriptBuilder = GetCurrentWorkspace().GetScriptBuilder();
            string command =
                scriptBuilder.InvokeMethod(
                    null,
                    null,
                    ExpressionUtilities.GetName(() => Copy(concept, target, index)),
                    concept, target, index);

            // The copy is made before the transaction opens, so only adding and reordering it are
            // recorded.
            Concept newObject = (Concept)CreateConceptCopy(concept);
            using (var scope = new UndoTransactionScope(GetCurrentWorkspace().GetUndoRedoService(), command, null))
            {
                AddConcept(target, newObject);
                var children = ((CompositeConcept)target).Children;
                // AddConcept leaves the copy wherever parent.Add puts it; its position is read
                // back to see whether it must move.
                int existingIndex = children.IndexOf(newObject);
                if (existingIndex != index)
                {
                    children.Remove(newObject);
                    // The index counts positions before the copy is removed. E.g. in [A,D,B,C]
                    // with the copy D at 1 and index 3, removing D gives [A,B,C], and inserting at
                    // 3-1=2 gives [A,B,D,C].
                    children.Insert(index > existingIndex ? index - 1 : index, newObject);
                }

                scope.Complete();
            }
        }

        public override void DeleteConcept(IConcept concept)
        {
            IScriptBuilder scriptBuilder = GetCurrentWorkspace().GetScriptBuilder();
            string command =
                scriptBuilder.InvokeMethod(
                    null,
                    null,
                    ExpressionUtilities.GetName(() => DeleteConcept(concept)),
                    concept);

            // The parent is read before removal, so the deleted message can still name the parent
            // the concept was taken from.
            var parent = (IConcept)concept.GetParent();
            // The deleting message goes out before the transaction and the deleted message after
            // it, so listeners see the concept both before and after it leaves the tree.
            OnDeleting(concept);
            using (var scope = new UndoTransactionScope(GetCurrentWorkspace().GetUndoRedoService(), command, null))
            {
                parent.RemoveChild(concept);
                scope.Complete();
            }

            OnDeleted(concept, parent);
        }

        /// <summary>
        /// Pastes a fresh instance of the clipboard concept into target. Each failure path
        /// completes the transaction before throwing a ConceptException with the matching
        /// LocalizationKeys value.
        /// </summary>
        public override void Paste(ICompositeConcept target)
        {
            IScriptBuilder scriptBuilder = GetCurrentWorkspace().GetScriptBuilder();
            string command =
                scriptBuilder.InvokeMethod(
                    null,
                    null,
                    ExpressionUtilities.GetName(() => Paste(target)),
                    target);
            
            using (var scope = new UndoTransactionScope(GetCurrentWorkspace().GetUndoRedoService(), command, null))
            {
                CompositeConcept conceptToPasteTo = target as CompositeConcept;
                if (conceptToPasteTo == null)
                {
                    scope.Complete();
                    throw new ConceptException(this, LocalizationKeys.CannotPasteInvalidTarget);
                }

                bool clipboardWasEmpty;
                // The out flag separates an empty clipboard from clipboard content that cannot be
                // read as a concept, so each gets its own message.
                IConcept concept = conceptClipboard.GetNewInstanceOfConceptFromClipboard(out clipboardWasEmpty);
                if (concept == null)
                {
                    scope.Complete();
                    if (clipboardWasEmpty)
                    {
                        throw new ConceptException(this, LocalizationKeys.CannotPasteClipboardIsEmpty);
                    }
                    
                    throw new ConceptException(this, LocalizationKeys.CannotPasteInvalidClipboardData);
                }

                // A clipboard object that is an IConcept but not a Concept becomes null here, and
                // AddConcept throws ArgumentNullException.
                AddConcept(conceptToPasteTo, concept as Concept);
                scope.Complete();
            }
        }

        /// <summary>
        /// Runs a script file against the current workspace. It requires an existing file and a
        /// workspace that implements IScriptableObject. With no open workspace, the cast yields
        /// null and the "not scriptable" exception is thrown.
        /// </summary>
        public override void ExecuteCommandFile(string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            if (!File.Exists(filePath))
            {
                throw new InvalidOperationException(string.Format("{0} doesn't exist.", filePath));
            }

            var scriptingText = File.ReadAllText(filePath);
            object workspace = GetCurrentWorkspace();

            var scriptableObject = workspace as IScriptableObject;
            if (scriptableObject == null)
            {
                throw new InvalidOperationException("Current workspace is not scriptable.");
            }

            IScriptingService scriptingService = scriptableObject.GetScriptingService();
            try
            {
                // For the run, the workspace's StartupDirectory is the script file's folder; the
                // scope restores the previous value on dispose, even when the script throws.
                using (new SettingStartupDirectoryScope(GetCurrentWorkspace(), Path.GetDirectoryName(filePath)))
                {
                    ExecuteScript(scriptingService, scriptingText);
                }
            }
            finally
            {
                // Runs even if execution throws, so every ValidatableObject in the tree is
                // revalidated after any script.
                foreach (var validatableObject in CurrentWorkspace.GetDescendants(true).OfType<ValidatableObject>())
                {
                    validatableObject.Validate();
                }
            }
        }

        /// <summary>
        /// Writes a ConceptTemplate tree for concept to filePath. FileMode.Create replaces an
        /// existing file. A concept that is not a Concept reaches CreateConceptTemplate as null,
        /// which throws ArgumentNullException.
        /// </summary>
        public override void ExportAsTemplate(IConcept concept, string filePath)
        {
            IWorkspace workspace = GetCurrentWorkspace();
            IScriptBuilder scriptBuilder = workspace.GetScriptBuilder();
            string command = scriptBuilder.InvokeMethod(
                    null,
                    null,
                    ExpressionUtilities.GetName(() => ExportAsTemplate(concept, filePath)),
                    concept, filePath);

            using (var scope = new UndoTransactionScope(GetCurrentWorkspace().GetUndoRedoService(), command, null))
            {
                var conceptTemplate = CreateConceptTemplate(concept as Concept);

                using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    conceptTemplateXmlSerializer.Serialize(fileStream, conceptTemplate);
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Rebuilds a concept tree from a template file under parentConcept. Returns null when no
        /// workspace is open, when the file cannot be read as a template, or when building the
        /// concepts fails.
        /// </summary>
        public override IConcept ImportTemplate(ICompositeConcept parentConcept, string filePath)
        {
            IWorkspace workspace = GetCurrentWorkspace();
            if (workspace == null)
            {
                return null;
            }

            IUndoRedoService undoRedoService = workspace.GetUndoRedoService();
            IScriptBuilder scriptBuilder = workspace.GetScriptBuilder();
            string command = scriptBuilder.InvokeMethod(
                    null,
                    null,
                    ExpressionUtilities.GetName(() => ImportTemplate(parentConcept, filePath)),
                    parentConcept, filePath);

            IConcept concept = null;
            using (var scope = new UndoTransactionScope(undoRedoService, command, null))
            {
                var conceptTemplate = ImportConceptTemplate(filePath) as ConceptTemplate;
                if (conceptTemplate == null)
                {
                    // Returning here disposes the scope without calling Complete.
                    return null;
                }

                try
                {
                    concept = AddConceptByConceptTemplate(parentConcept, conceptTemplate);
                }
                catch (Exception ex)
                {
                    // Build errors are traced and the transaction is still completed. The method
                    // then returns null, because concept was never assigned.
                    this.TraceException(ex);
                }

                scope.Complete();
            }

            return concept;
        }

        public override void Save()
        {
            base.Save();
            // The journal is synced to the main journal only after the base save has returned.
            base.JournalService.SyncContentToMainJournal();
        }

        /// <summary>Initializes the workspace.</summary>
        protected override void InitializeWorkspace()
        {
            base.InitializeWorkspace();
            // After the base set-up, every IChangeable in the new workspace gets an update request
            // from the change notification service.
            UpdateDescendants(GetCurrentWorkspace());
        }

        /// <summary>Called when a concept is added.</summary>
        /// <param name="concept">The concept.</param>
        protected virtual void OnAdded(IConcept concept)
        {
            // Overrides that do not call the base method stop ConceptAddedMessage from being
            // published; the same holds for the two hooks below.
            EventAggregator.Publish(new ConceptAddedMessage { Concept = concept });
        }

        /// <summary>Called when a concept is deleted.</summary>
        /// <param name="concept">The concept.</param>
        protected virtual void OnDeleted(IConcept concept, IConcept parent)
        {
            EventAggregator.Publish(new ConceptDeletedMessage { Concept = concept, Parent = parent });
        }

        /// <summary>Called when a concept is about to be deleted.</summary>
        /// <param name="concept">The concept.</param>        
        protected virtual void OnDeleting(IConcept concept)
        {
            EventAggregator.Publish(new DeletingConceptMessage { Concept = concept });
        }

        /// <summary>
        /// Per-statement callback for ExecuteScript. It returns true when the statement succeeded,
        /// or when it failed only because a concept with that name already exists under the parent;
        /// it returns false for any other exception.
        /// </summary>
        private static bool OnStatementExecuted(
            IScriptingService scriptingService, string statement, int lineNumber, Exception exception)
        {
            if (exception != null)
            {
                // GetBaseException reaches the innermost exception, so a ConceptExistsException
                // wrapped by the scripting layer is still found.
                var conceptExistsException = exception.GetBaseException() as
                    ConceptExistsException;

                if (conceptExistsException != null)
                {
                    string conceptName = conceptExistsException.ConceptName;
                    var concept =
                        conceptExistsException.Parent.Find(
                            c => c.Name == conceptName);

                    if (concept != null)
                    {
                        // E.g. if creating "Chart1" failed because the parent already has a child
                        // named "Chart1", that child is bound to the variable Chart1, so later
                        // statements using Chart1 act on the existing concept.
                        scriptingService.BindVariable(conceptName, concept);
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Gives every concept returned by FindAll a new Guid, so a copy or paste does not share
        /// Ids with its source. A null argument, which includes any IConcept that is not a Concept,
        /// leaves Ids unchanged.
        /// </summary>
        private static void RemapConceptsId(Concept concept)
        {
            if (concept == null)
            {
                return;
            }

            foreach (Concept child in concept.FindAll<Concept>())
            {
                child.Id = Guid.NewGuid();
            }
        }

        /// <summary>Handles the ApplicationExitedMessage.</summary>
        /// <param name="msg">The MSG.</param>
        private void HandleApplicationExited(ApplicationExitedMessage msg)
        {
            // Closes the workspace first, then logs the exit code carried by the message.
            Close();
            this.TraceLocalizedLine<WorkspaceServiceBase>(WorkspaceServiceBase.LocalizationKeys.PostShutdownReportOutputExitCode, msg.ExitCode);
        }

        private void UpdateDescendants(IRelationalObject source)
        {
            // Only descendants that implement IChangeable get an update request; every other
            // descendant is skipped.
            foreach (var d in source.GetDescendants(true).Where(d => d is IChangeable).Cast<IChangeable>())
            {
                changeNotificationService.RequestUpdate(d);
            }
        }

        /// <summary>
        /// Builds a template node recursively: the concept's type name, its XML without children,
        /// and its data source settings, plus one child template per child. If the concept is an
        /// IDataSourceReferencer, only that is stored and any plottable referencer is ignored.
        /// </summary>
        private ConceptTemplate CreateConceptTemplate(Concept concept)
        {
            if (concept == null)
            {
                throw new ArgumentNullException("concept");
            }

            var conceptTemplate = new ConceptTemplate
                                      {
                ConceptTypeName = concept.GetType().FullName, 
                ConceptXml = GetConceptTemplateSerializedXml(concept)
            };

            var dataSourceReferencer = concept as IDataSourceReferencer;
            if (dataSourceReferencer != null)
            {
                conceptTemplate.DataSourceReferencer = new DataSourceReferencer(dataSourceReferencer);
            }
            else
            {
                var plottableDataSourceReferencer = concept as IPlottableDataSourceReferencer;
                if (plottableDataSourceReferencer != null)
                {
                    conceptTemplate.PlottableDataSourceReferencer = new PlottableDataSourceReferencer(plottableDataSourceReferencer);
                }
            }

            var compositConcept = concept as CompositeConcept;
            if (compositConcept != null)
            {
                // The loop variable casts each child to Concept, so a child of any other type
                // throws InvalidCastException.
                foreach (Concept child in compositConcept.Children)
                {
                    conceptTemplate.Children.Add(CreateConceptTemplate(child));
                }
            }

            return conceptTemplate;
        }

        /// <summary>
        /// Deep-copies by serializing to XML in memory and deserializing. The copy keeps its
        /// source's Ids and name until AddConcept replaces them.
        /// </summary>
        private IConcept CreateConceptCopy(IConcept concept)
        {
            using (var stream = new MemoryStream())
            {
                SerializationService.Serialize(concept, stream, SerializationFormat.XML);
                stream.Seek(0, SeekOrigin.Begin);
                IConcept copyConcept = SerializationService.Deserialize(stream, SerializationFormat.XML);
                return copyConcept;
            }
        }

        private string GetSerializedXml(IConcept concept)
        {
            using (var stream = new MemoryStream())
            {
                SerializationService.Serialize(concept, stream, SerializationFormat.XML);
                // The whole stream buffer is decoded as UTF-8 and becomes the clipboard text
                // written by Copy.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Serializes the concept alone: direct child elements named Children are removed, since
        /// each child gets its own template node.
        /// </summary>
        private string GetConceptTemplateSerializedXml(IConcept concept)
        {
            using (var stream = new MemoryStream())
            {
                SerializationService.Serialize(concept, stream, SerializationFormat.XML);
                string result = Encoding.UTF8.GetString(stream.ToArray());

                /* Remove children */
                XElement xElement = XElement.Parse(result);
                // Matching on LocalName alone catches Children elements in any XML namespace, but
                // only directly under the root element.
                var childrenList = xElement.Elements().Where(e => e.Name.LocalName == "Children");
                // ToList takes all matches first, so removing elements does not disturb the lazy
                // query being enumerated.
                foreach (XElement childEx in childrenList.ToList())
                {
                    childEx.Remove();
                }

                result = xElement.ToString();
                return result;
            }
        }

        /// <summary>
        /// Deserializes one template node, clears its data source links while keeping their source
        /// types, marks it as coming from a template, builds its children, then adds it to parent.
        /// Returns null, after tracing, if the XML is not a Concept.
        /// </summary>
        private Concept AddConceptByConceptTemplate(ICompositeConcept parent, ConceptTemplate conceptTemplate)
        {
            Concept concept;
            string conceptXml = conceptTemplate.ConceptXml;
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(conceptXml)))
            {
                concept = SerializationService.Deserialize(ms, SerializationFormat.XML) as Concept;
            }

            if (concept == null)
            {
                this.TraceError("Fail to create concept from file.");
                return null;
            }

            var conceptDataSourceInfo = concept as IDataSourceInfo;

            var conceptDataSourceReferencer = concept as IDataSourceReferencer;
            if (conceptDataSourceReferencer != null)
            {
                if (conceptDataSourceInfo != null)
                {
                    conceptDataSourceInfo.SourcePropertyType = conceptTemplate.DataSourceReferencer.SourcePropertyType;
                    conceptDataSourceInfo.ItemsSourceType = conceptTemplate.DataSourceReferencer.ItemsSourceType;
                    conceptDataSourceInfo.SubItemsSourceType = conceptTemplate.DataSourceReferencer.SubItemsSourceType;
                }

                // The references themselves are cleared, so the imported concept keeps only the
                // source types copied from the template.
                conceptDataSourceReferencer.Source = default(Reference<IDataSourceProvider>);
                conceptDataSourceReferencer.ItemsSource = null;
                conceptDataSourceReferencer.SubItemsSource = null;
            }

            var conceptPlottableDataSourceReferencer = concept as IPlottableDataSourceReferencer;
            if (conceptPlottableDataSourceReferencer != null)
            {
                if (conceptDataSourceInfo != null)
                {
                    conceptDataSourceInfo.SourcePropertyType = conceptTemplate.PlottableDataSourceReferencer.SourcePropertyType;
                    conceptDataSourceInfo.ItemsSourceType = conceptTemplate.PlottableDataSourceReferencer.ItemsSourceType;
                    conceptDataSourceInfo.SubItemsSourceType = conceptTemplate.PlottableDataSourceReferencer.SubItemsSourceType;
                }

                conceptPlottableDataSourceReferencer.Source = default(Reference<IPlottableDataSourceProvider>);
                conceptPlottableDataSourceReferencer.ItemsSource = null;
                conceptPlottableDataSourceReferencer.SubItemsSource = null;
            }

            var conceptFromTemplate = concept as IConceptFromTemplate;
            if (conceptFromTemplate != null)
            {
                conceptFromTemplate.FromConceptTemplate = true;
            }

            var compositConcept = concept as ICompositeConcept;
            if (compositConcept != null)
            {
                foreach (ConceptTemplate conpceptTemplateHasChild in conceptTemplate.Children)
                {
                    // Children are added to the new concept before it joins parent, so their added
                    // messages are published first. A child that fails to deserialize returns null
                    // and is skipped.
                    AddConceptByConceptTemplate(compositConcept, conpceptTemplateHasChild);
                }
            }

            AddConcept(parent, concept);
            return concept;
        }

        /// <summary>
        /// Reads a template file, rejecting DTDs and resolving no external resources. Any read or
        /// parse error is traced and returns null, as does XML that does not deserialize to an
        /// IConceptTemplate.
        /// </summary>
        private IConceptTemplate ImportConceptTemplate(string filePath)
        {
            try
            {
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader reader = XmlReader.Create(fileStream, readerSettings))
                    {
                        return this.conceptTemplateXmlSerializer.Deserialize(reader) as IConceptTemplate;
                    }
                }
            }
            catch (Exception e)
            {
                this.TraceException(e);
                return null;
            }
        }

        private void AddConcept(ICompositeConcept parent, IConcept concept)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (concept == null)
            {
                throw new ArgumentNullException("concept");
            }

            // New Ids and a unique name are set before Add, so the parent never holds the concept
            // with its old Ids or a clashing name.
            RemapConceptsId(concept as Concept);

            string name = parent.SuggestConceptName(concept.Name);
            concept.Name = name;
            parent.Add(concept);
            OnAdded(concept);
        }

        private void ExecuteScript(IScriptingService scriptingService, string commands)
        {
            // For the whole script, the change notification service is switched to the mode this
            // scope sets, and one undo transaction covers every statement.
            using (new SettingChangeNotificationServiceToSyncScope(ChangeNotificationService))
            {
                using (var scope =
                    new UndoTransactionScope(GetCurrentWorkspace().GetUndoRedoService()))
                {
                    try
                    {
                        // The cast requires the concrete ScriptingService; any other
                        // implementation throws InvalidCastException, which the general catch
                        // below traces.
                        var service = (ScriptingService)scriptingService;
                        service.Execute(
                            commands, null, (statement, lineNumber, ex) => OnStatementExecuted(scriptingService, statement, lineNumber, ex));
                        scope.Complete();
                    }
                    catch (ScriptException ex)
                    {
                        // A script error still completes the transaction, so statements that ran
                        // before it stay as one undoable step. Each flattened error message is
                        // appended to the journal as a JavaScript comment.
                        scope.Complete();
                        ex.Flatten().ForEach(e => JournalService.AppendJavaScriptComment(e.Message));
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is traced, and the scope is disposed without
                        // Complete.
                        this.TraceException(ex);
                    }
                }
            }
        }

        /// <summary>Setting the startup directory of the workspace.</summary>
        private class SettingStartupDirectoryScope : IDisposable
        {
            private readonly string originalStartupDirectory;
            private readonly IWorkspace workspace;

            public SettingStartupDirectoryScope(IWorkspace workspace, string newDirectory)
            {
                this.workspace = workspace;
                this.originalStartupDirectory = this.workspace.StartupDirectory;
                this.workspace.StartupDirectory = newDirectory;
            }

            public void Dispose()
            {
                this.workspace.StartupDirectory = this.originalStartupDirectory;
            }
        }

        #region Nested Types
        /// <summary>
        /// Message keys for the ConceptExceptions thrown by Paste.
        /// </summary>
        private enum LocalizationKeys
        {
            CannotPasteClipboardIsEmpty,
            CannotPasteInvalidClipboardData,
            CannotPasteInvalidTarget
        }
        #endregion
    }
}
