/*
 * Runs the concept workspace on top of the shared workspace base: it hands the current workspace
 * its services, and it implements archiving, clipboard copy and paste, concept creation, template
 * export and import, and script execution. Copying goes through an XML serialization round trip.
 * `AddConcept` then gives the copy fresh ids and a unique name, adds it to the parent and binds it
 * as a script variable. Paste and command files run generated or loaded JavaScript through the
 * scripting service inside undo-aware transactions. Executed statements are journaled, and
 * `Reference(...)` assignments become undo/redo actions. The scripting variables, undo/redo
 * service and journal are shared by all of these paths, so the order of binding, journaling and
 * transaction completion matters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

using IScriptingService = GALDALOR.Commons.ModelCore.IScriptingService;
using ModelTransaction = GALDALOR.Sesam.Commons.ApplicationCore.ModelTransaction;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Keeps the services the base class does not expose and creates one concept clipboard. It
    /// completes the base workspace behaviour with concept-specific copy, paste, template and
    /// scripting logic.
    /// </summary>
    public class WorkspaceService : WorkspaceServiceBase
    {
        private readonly IArchivingService archivingService;

        private readonly IApplicationPreferences applicationPreferences;

        private readonly ITaskExecutionService taskExecutionService;

        private readonly IOpenFileDialogService openFileDialogService;

        private readonly IBackgroundWorkerService backgroundWorkerService;

        private readonly IPlotExportService plotExportService;

        private readonly IVisualizationService visualizationService;

        private readonly IRenderingService renderingService;

        private readonly IChangeNotificationService changeNotificationService;

        private readonly IClipboardService clipboardService;

        private readonly ILicenseService licenseService;

        private readonly IProcessService processService;

        private readonly IApplicationConstants applicationConstants;

        /// <summary>
        /// Reads concepts back from clipboard text for `CanPaste` and `Paste`. It is built once in
        /// the constructor from the clipboard and serialization services.
        /// </summary>
        private readonly ConceptClipboard conceptClipboard;

        /// <summary>
        /// MEF uses this constructor to compose the service. `changeNotificationService`,
        /// `applicationConstants` and `licenseService` go to the base and are also kept in this
        /// class's own fields.
        /// </summary>
        [ImportingConstructor]
        public WorkspaceService(
            IContainerFacade containerFacade,
            IApplicationPreferences applicationPreferences,
            ITaskExecutionService taskExecutionService,
            IOpenFileDialogService openFileDialogService,
            IScriptBuilder scriptBuilder,
            IScriptingService scriptingService,
            IBackgroundWorkerService backgroundWorkerService,
            IPlotExportService plotExportService,
            IVisualizationService visualizationService,
            IRenderingService renderingService,
            IObjectFactory objectFactory,
            ISerializationService serializationService,
            IJournalService journalService,
            IJsonSerializer jsonSerializer,
            ISaveFileDialogService saveFileDialogService,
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
            IJavaScriptExportService javaScriptExportService,
            IExtensionService extensionService,
            IDependencyManager dependencyManager,
            IApplicationService applicationService,
            IExceptionService exceptionService,
            ILicenseService licenseService)
            : base(
                containerFacade,
                objectFactory,
                serializationService,
                journalService,
                jsonSerializer,
                saveFileDialogService,
                outputService,
                eventAggregator,
                undoRedoService,
                exceptionHandler,
                localizationService,
                preferencesService,
                messageBoxService,
                recentWorkspacesService,
                javaScriptExportService,
                changeNotificationService,
                extensionService,
                scriptingService,
                scriptBuilder,
                dependencyManager,
                applicationConstants,
                applicationService,
                exceptionService,
                licenseService)
        {
            this.applicationPreferences = applicationPreferences;
            this.taskExecutionService = taskExecutionService;
            this.openFileDialogService = openFileDialogService;
            this.backgroundWorkerService = backgroundWorkerService;
            this.plotExportService = plotExportService;
            this.visualizationService = visualizationService;
            this.renderingService = renderingService;
            this.changeNotificationService = changeNotificationService;
            this.applicationConstants = applicationConstants;
            this.archivingService = archivingService;
            this.processService = processService;
            this.clipboardService = clipboardService;
            this.licenseService = licenseService;
            // Subscribing here means that an application exit closes the workspace and traces the
            // exit code for as long as this service lives.
            eventAggregator.Subscribe<ApplicationExitedMessage>(HandleApplicationExited);

            this.conceptClipboard = new ConceptClipboard(clipboardService, serializationService);
        }

        /// <summary>
        /// The workspace file extension is not fixed in code; it comes from the application
        /// constants.
        /// </summary>
        protected override string WorkspaceExtension => this.applicationConstants.WorkspaceExtension;

        /// <summary>
        /// Zips the existing files of every `IArchiveFileProvider` in the current workspace into
        /// `fileName`, with each file placed under its concept's path. A missing workspace throws
        /// `ConceptException`. Failures while writing the archive are only traced.
        /// </summary>
        public override void Archive(string fileName)
        {
            IWorkspace workspace = this.GetCurrentWorkspace();
            if (workspace == null)
            {
                throw new ConceptException(
                    this.FormatLocalizedString<WorkspaceServiceBase>(WorkspaceServiceBase.LocalizationKeys.NoWorkspace),
                    null);
            }

            List<ArchiveFile> archiveFiles = new List<ArchiveFile>();
            foreach (IArchiveFileProvider scriptableObject in workspace.GetDescendants<IArchiveFileProvider>())
            {
                // This cast sits outside the try block, so a provider that is not a `Concept`
                // throws `InvalidCastException` to the caller.
                Concept concept = (Concept) scriptableObject;
                // Turns the concept path into an archive folder; for example "/Root/Model/"
                // becomes "Root/Model" and then "Root\Model".
                string conceptPath = concept.GetShortConceptPath().Trim('/').Replace('/', '\\');
                archiveFiles.AddRange(
                    scriptableObject
                        .GetArchiveFiles()
                        .Where(File.Exists)
                        .Select(inputFile =>
                        {
                            return new ArchiveFile(inputFile, conceptPath);

                        }));
            }

            // File creation, archiving, tracing and opening the result are all covered, so any of
            // them failing is traced and the method returns normally.
            try
            {
                using (FileStream fileStream = File.Create(fileName))
                {
                    this.archivingService.Archive(fileStream, archiveFiles);
                }

                this.TraceLine();
                this.TraceLocalizedLine<WorkspaceServiceBase>(WorkspaceServiceBase.LocalizationKeys.WorkspaceArchived, fileName);

                // The archive location is shown only after it has been written and traced
                // successfully.
                this.processService.ExploreFile(fileName);
            }
            catch (Exception exc)
            {
                this.ExceptionService.Trace(exc);
            }
        }

        /// <summary>
        /// Returns false when the clipboard holds no concept or the target is not a
        /// `CompositeConcept`. It also returns false when the target does not accept the clipboard
        /// concept's type. For a `Concept`, the concept's own `CanBeAddedTo` check decides; any
        /// other `IConcept` passes once the type check succeeds.
        /// </summary>
        public override bool CanPaste(ICompositeConcept target)
        {
            CompositeConcept compositeTarget = target as CompositeConcept;
            IConcept sourceConcept = this.conceptClipboard.GetConceptFromClipboard();
            if (sourceConcept == null || compositeTarget == null)
            {
                return false;
            }

            if (!compositeTarget.CanAdd(sourceConcept.GetType()))
            {
                return false;
            }

            Concept sourceObject = sourceConcept as Concept;

            return sourceObject == null || sourceObject.CanBeAddedTo(compositeTarget);
        }

        /// <summary>
        /// Puts only the first concept of `sources` on the clipboard as XML; the rest are ignored.
        /// The journal is suspended so that copying is not recorded as a model action. Only
        /// `InvalidOperationException` is caught and traced; other errors propagate.
        /// </summary>
        public override void Copy(IEnumerable<IConcept> sources)
        {
            if (sources == null)
            {
                throw new ArgumentNullException(nameof(sources));
            }

            // The sequence is materialized once so that `FirstOrDefault` does not enumerate a lazy
            // source inside the suspended journal scope. An empty list passes null to the
            // serializer.
            List<IConcept> concepts = sources.ToList();
            using (this.JournalService.Suspend())
            {
                try
                {
                    string xmlString = this.GetSerializedXml(concepts.FirstOrDefault());
                    this.clipboardService.SetText(xmlString);
                }
                catch (InvalidOperationException ex)
                {
                    this.ExceptionService.Trace(ex);
                }
            }
        }

        /// <summary>
        /// `parentConcept` must be a `CompositeConcept`, or the cast throws. The name comes from
        /// the parent's suggestion based on `name` if given, otherwise on `type`. The object is
        /// created inside an undo transaction, and `OnAdded` runs only after that scope has
        /// completed.
        /// </summary>
        public override IConcept CreateConcept(Type type, IConcept parentConcept, string name = null)
        {
            CompositeConcept currentCompositeConcept = (CompositeConcept) parentConcept;
            string suggestedConceptName = name != null ? currentCompositeConcept.SuggestConceptName(name) : currentCompositeConcept.SuggestConceptName(type);

            Concept concept;
            using (UndoTransactionScope undoScope = new UndoTransactionScope(this.UndoRedoService))
            {
                concept = (Concept)this.ObjectFactory.CreateObject(type, currentCompositeConcept, suggestedConceptName);
                undoScope.Complete();
            }

            this.OnAdded(concept);
            return concept;
        }

        /// <summary>
        /// Copies `concept` into `target`; an `index` of -1 means the copy stays wherever
        /// `AddConcept` put it. The call and its arguments are recorded as a script invocation for
        /// undo. The index is only included in the recorded arguments when it is not -1.
        /// </summary>
        public override void Copy(IConcept concept, ICompositeConcept target, int index)
        {
            List<object> arguments = new List<object>() { concept, target };
            if (index != -1)
            {
                arguments.Add(index);
            }

            // The XML round trip gives an independent object graph, so changing the copy never
            // touches the source. It happens before the undo scope opens, so it is not part of the
            // recorded transaction.
            Concept copiedConcept = (Concept)this.CreateConceptCopy(concept);

            // The undo scope records this whole method as a single `Copy(...)` call. The journal
            // suspension inside it keeps the nested add, rename and binding steps from being
            // journaled separately.
            using (UndoTransactionScope undoScope = this.BeginInvokeMethodUndoScope(null, null, nameof(this.Copy), arguments.ToArray()))
            {
                using (new JournalSuspensionScope(this.JournalService))
                {
                    this.AddConcept(target, copiedConcept);

                    // The newly added concept needs to have its references resolved.
                    this.ResolveReferences(copiedConcept);

                    // Set the index of the copied concept to be at the desired location.
                    RelationalList<Concept> childList = ((CompositeConcept)target).Children;
                    // Example: if the copy sits at index 1 and the requested index is 3, it is
                    // removed and inserted at 2, because removing it shifted the later children
                    // down by one. If the requested index is below the current one, it is used
                    // unchanged.
                    int currentIndex = childList.IndexOf(copiedConcept);
                    if (currentIndex != index && index != -1)
                    {
                        childList.Remove(copiedConcept);
                        childList.Insert(index > currentIndex ? index - 1 : index, copiedConcept);
                    }
                }

                // Completing only after the reorder means that an exception during add, resolve or
                // move leaves the undo transaction incomplete.
                undoScope.Complete();
            }
        }

        /// <summary>
        /// Forces lazy references to resolve by calling the getter of every public property whose
        /// type is a closed `ReferentialList&lt;&gt;` or `Reference&lt;&gt;`. The returned values
        /// are discarded; only the side effect of reading them matters.
        /// </summary>
        private void ResolveReferences(Concept concept)
        {
            // Resolves all references on a given concept.
            // This happens through getter invocation, to resolve the reference.

            Type conceptType = concept.GetType();
            PropertyInfo[] properties = conceptType.GetProperties();
            foreach (var propertyInfo in properties)
            {
                if (propertyInfo.PropertyType.IsGenericType)
                {
                    if (propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(ReferentialList<>) ||
                        propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(Reference<>))
                    {
                        propertyInfo.GetMethod.Invoke(concept, null);
                    }
                }
            }
        }

        /// <summary>
        /// Pastes by regenerating script rather than inserting the deserialized object. If the
        /// clipboard yields no concept, the exception key distinguishes an empty clipboard from
        /// unreadable data, and a non-composite target throws as well. A concept whose id already
        /// exists in the workspace is copied from the live workspace instead. Otherwise the concept
        /// gets new ids and a unique name, is written as JavaScript while temporarily parented, and
        /// that script is executed with each statement journaled.
        /// </summary>
        public override void Paste(ICompositeConcept target)
        {
            bool clipboardIsEmpty;
            Concept concept = this.conceptClipboard.GetNewInstanceOfConceptFromClipboard(out clipboardIsEmpty) as Concept;
            if (concept == null)
            {
                throw clipboardIsEmpty
                    ? new ConceptException(this, LocalizationKeys.CannotPasteClipboardIsEmpty)
                    : new ConceptException(this, LocalizationKeys.CannotPasteInvalidClipboardData);
            }

            CompositeConcept compositeTarget = target as CompositeConcept;
            if (compositeTarget == null)
            {
                throw new ConceptException(this, LocalizationKeys.CannotPasteInvalidTarget);
            }

            // Every workspace item is cast to `Concept` for the id comparison, so the search
            // assumes the workspace contains only `Concept` instances.
            IConcept exitingConcept = this.CurrentWorkspace.Find(c => ((Concept)c).Id == concept.Id);
            if (exitingConcept != null)
            {
                // Pasting a concept that is still in the workspace duplicates the live object
                // through `Copy` with index -1, so the clipboard XML is not used for the copy.
                this.Copy(exitingConcept, compositeTarget, -1);
                return;
            }

            // Fresh ids are required because the same clipboard content can be pasted many times,
            // and each paste must not collide with earlier ones.
            WorkspaceService.RemapConceptsIdAndRelations(concept);

            // Find unique concept name.
            var uniqueConceptName = compositeTarget.SuggestConceptName(concept.Name);

            // Apply the unique name. This has to be done before RefreshParentNodeBinding().
            concept.Name = uniqueConceptName;

            // Bind the root object without the unique name. This is done in order to be able to
            // reference the concept while serializing as script. The JSWriter requires the concept
            // to be bound in the context of the current parent in order to properly serialize the
            // reference.
            concept.SetParent(compositeTarget);
            var scriptExportService = new JavaScriptExportService(this.CurrentWorkspace.GetScriptBuilder());
            StringBuilder stringBuilder = new StringBuilder();
            scriptExportService.WriteObject(concept, stringBuilder);
            // Clearing the parent again leaves the deserialized object detached; only the
            // generated script text goes on to change the model.
            concept.SetParent(null);

            this.ScriptingService.Execute(
                stringBuilder.ToString(),
                null,
                (statement, linenumber, exception) =>
                {
                    if (exception != null)
                    {
                        return false;
                    }

                    this.JournalStatement(statement);
                    return true;
                });
        }

        /// <summary>
        /// Runs a script file against the current workspace, optionally as an undoable transaction.
        /// The existence check uses the raw path, while the text is read through `Translate`.
        /// Relative paths inside the script resolve against the file's own folder, and every
        /// validatable object is revalidated afterwards whether or not the script failed.
        /// </summary>
        public override void ExecuteCommandFile(string filePath, bool undoTransaction = true)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            if (!File.Exists(filePath))
            {
                throw new InvalidOperationException($"{filePath} doesn't exist.");
            }

            string commands = File.ReadAllText(this.Translate(filePath));

            // The cast result is only checked, not used afterwards; a workspace that is not an
            // `IScriptableObject` is rejected before any command runs.
            IScriptableObject scriptableObject = this.GetCurrentWorkspace() as IScriptableObject;
            if (scriptableObject == null)
            {
                throw new InvalidOperationException("Current workspace is not scriptable.");
            }

            try
            {
                // Disposing the scope restores the previous startup directory even when the script
                // throws.
                using (new SettingStartupDirectoryScope(this.GetCurrentWorkspace(), Path.GetDirectoryName(filePath)))
                {
                    // `CompleteTransactionOnException` keeps the statements that ran before a
                    // script error, instead of leaving the transaction incomplete.
                    this.ExecuteScript(
                        commands,
                        new ScriptExecutionOptions
                        {
                            SupportUndo = undoTransaction,
                            CompleteTransactionOnException = true
                        });
                }
            }
            finally
            {
                // This runs in `finally`, so validation state is refreshed after partial runs too.
                IEnumerable<IRelationalObject> relationalObjects =
                    this.CurrentWorkspace.GetDescendants<IRelationalObject>();

                foreach (ValidatableObject validatableObject in
                    relationalObjects.OfType<ValidatableObject>())
                {
                    validatableObject.Validate();
                }
            }
        }

        /// <summary>
        /// Writes `concept` and its descendants to `filePath` as an XML `ConceptTemplate`,
        /// overwriting any existing file. The call is recorded as an undoable script invocation. A
        /// non-`Concept` argument becomes null and makes `CreateConceptTemplate` throw before the
        /// scope is completed.
        /// </summary>
        public override void ExportAsTemplate(IConcept concept, string filePath)
        {
            using (UndoTransactionScope undoScope = this.BeginInvokeMethodUndoScope(null, null, nameof(this.ExportAsTemplate), concept, filePath))
            {
                ConceptTemplate conceptTemplate = this.CreateConceptTemplate(concept as Concept);
                XmlSerializer formatter = new XmlSerializer(typeof(ConceptTemplate));
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    formatter.Serialize(fileStream, conceptTemplate);
                }

                undoScope.Complete();
            }
        }

        /// <summary>
        /// Reads a template file and adds the concept tree it describes under `parentConcept`. An
        /// unreadable file returns null and leaves the undo scope incomplete. An exception while
        /// adding is traced, the scope is still completed and null is returned.
        /// </summary>
        public override IConcept ImportTemplate(ICompositeConcept parentConcept, string filePath)
        {
            Concept result = null;
            using (UndoTransactionScope undoScope = this.BeginInvokeMethodUndoScope(null, null, nameof(this.ImportTemplate), parentConcept, filePath))
            {
                ConceptTemplate conceptTemplate = this.ImportConceptTemplate(filePath) as ConceptTemplate;
                if (conceptTemplate == null)
                {
                    return null;
                }

                try
                {
                    result = this.AddConceptByConceptTemplate(parentConcept, conceptTemplate);
                }
                catch (Exception exception)
                {
                    this.ExceptionService.Trace(exception);
                }

                undoScope.Complete();
            }

            return result;
        }

        public override void Save()
        {
            // Since data might have moved to the main journal (model has been saved), the digest needs to
            // be updated and synchronized.
            this.JournalService.SyncContentToMainJournal();
            base.Save();
        }

        /// <summary>
        /// Gives the current workspace one configuration object carrying every service it needs.
        /// Attachment then runs with change notifications suspended, if the service supports
        /// suspension. Without `IChangeNotificationServiceControl`, `OnAttached` runs with
        /// notifications active.
        /// </summary>
        protected override void InitializeWorkspace()
        {
            ConceptWorkspaceServiceConfiguration configuration = new ConceptWorkspaceServiceConfiguration
            {
                WorkspaceService = this,
                ContainerFacade = this.ContainerFacade,
                LocalizationService = this.LocalizationService,
                JsonSerializer = this.JsonSerializer,
                SaveFileDialogService = this.SaveFileDialogService,
                PreferencesService = this.PreferencesService,
                ApplicationPreferences = this.applicationPreferences,
                ApplicationConstants = this.applicationConstants,
                TaskExecutionService = this.taskExecutionService,
                EventAggregator = this.EventAggregator,
                MessageBoxService = this.MessageBoxService,
                OpenFileDialogService = this.openFileDialogService,
                JournalService = this.JournalService,
                UndoRedoService = this.UndoRedoService,
                ScriptBuilder = this.ScriptBuilder,
                ScriptingService = this.ScriptingService,
                BackgroundWorkerService = this.backgroundWorkerService,
                ObjectFactory = this.ObjectFactory,
                ChangeNotificationService = this.ChangeNotificationService,
                PlotExportService = this.plotExportService,
                VisualizationService = this.visualizationService,
                RenderingService = this.renderingService,
                ExceptionService = this.ExceptionService,
                LicenseService = this.licenseService
            };
            this.CurrentWorkspace.InitializeWorkspace(configuration);

            IChangeNotificationServiceControl control = this.ChangeNotificationService as IChangeNotificationServiceControl;
            control?.Suspend();

            // Workspace has been initialized so attachment should be triggered as well.
            this.CurrentWorkspace.OnAttached();

            control?.Resume();
        }

        /// <summary>
        /// Hook for mapping a command file path before it is read; this class returns it unchanged.
        /// `ExecuteCommandFile` checks existence on the untranslated path.
        /// </summary>
        protected virtual string Translate(string filePath)
        {
            return filePath;
        }

        /// <summary>
        /// Binds the concept under its name only when no script variable of that name exists yet,
        /// so an earlier binding is kept. It always publishes `ConceptAddedMessage`.
        /// </summary>
        protected virtual void OnAdded(IConcept concept)
        {
            if (!this.ScriptingService.HasVariable(concept.Name))
            {
                // Establish a name binding for the added concept.
                this.ScriptingService.BindVariable(concept.Name, concept);
            }

            this.EventAggregator.Publish(new ConceptAddedMessage { Concept = concept });
        }

        /// <summary>
        /// Publishes the removal together with the former parent, so subscribers can still locate
        /// where the concept was.
        /// </summary>
        protected virtual void OnDeleted(IConcept concept, IConcept parent)
        {
            this.EventAggregator.Publish(
                new ConceptDeletedMessage
                {
                    Concept = concept,
                    Parent = parent
                });
        }

        /// <summary>
        /// Publishes before removal, while the concept is still in the tree.
        /// </summary>
        protected virtual void OnDeleting(IConcept concept)
        {
            this.EventAggregator.Publish(new DeletingConceptMessage { Concept = concept });
        }

        /// <summary>
        /// Decides whether a script statement counts as successful. A `ConceptExistsException`,
        /// found as the base exception, is treated as success when the named concept can be found
        /// under the exception's parent: that concept is bound to the variable name so later
        /// statements can use it. Any other exception means failure.
        /// </summary>
        private static bool OnStatementExecuted(
            IScriptingService scriptingService,
            IChangeNotificationService changeNotificationService,
            string statement,
            int lineNumber,
            Exception exception)
        {
            if (exception != null)
            {
                ConceptExistsException conceptExistsException = exception.GetBaseException() as ConceptExistsException;
                if (conceptExistsException != null)
                {
                    string conceptName = conceptExistsException.ConceptName;

                    Concept existingConcept = conceptExistsException.Parent.Find(c => c.Name == conceptName);
                    if (existingConcept != null)
                    {
                        scriptingService.BindVariable(conceptName, existingConcept);
                        return true;
                    }
                }
            }

            return exception == null;
        }

        /// <summary>
        /// Gives `concept` a new id and, for each relational object found below it, detaches all
        /// its children and assigns each a new id. The children are then re-added in the order they
        /// were removed. A null concept is ignored.
        /// </summary>
        private static void RemapConceptsIdAndRelations(Concept concept)
        {
            if (concept == null)
            {
                return;
            }

            // Remap the id
            concept.Id = Guid.NewGuid();

            // Remap child relations
            IEnumerable<IRelationalObject> objectTrees = concept.FindAll<IRelationalObject>();
            foreach (IRelationalObject objectTree in objectTrees)
            {
                List<RelationalObject> childObjects = new List<RelationalObject>();

                // To prevent the enumeration from being changed
                while (objectTree.GetChildren().Any())
                {
                    RelationalObject childObject = objectTree.GetChildren().First() as RelationalObject;

                    if (childObject != null)
                    {
                        objectTree.RemoveChild(childObject);
                        childObject.Id = Guid.NewGuid();
                        childObjects.Add(childObject);
                    }
                }

                // Re-adding happens only after all children are detached, so the re-added objects
                // are not picked up again by the `while` loop.
                foreach (var removedChild in childObjects)
                {
                    objectTree.AddChild(removedChild);
                }
            }
        }

        /// <summary>
        /// Runs on the application exit message: closes the workspace, then traces the exit code.
        /// </summary>
        private void HandleApplicationExited(ApplicationExitedMessage msg)
        {
            this.Close();
            this.TraceLocalizedLine<WorkspaceServiceBase>(WorkspaceServiceBase.LocalizationKeys.ApplicationExited, msg.ExitCode);
        }

        /// <summary>
        /// Builds a template tree recursively. Each node stores the concept's full type name and
        /// its XML with the top-level `Children` elements stripped, because children become their
        /// own nested templates instead. Data source settings are captured from
        /// `IDataSourceReferencer` if implemented; `IPlottableDataSourceReferencer` is only checked
        /// otherwise.
        /// </summary>
        private ConceptTemplate CreateConceptTemplate(Concept concept)
        {
            if (concept == null)
            {
                throw new ArgumentNullException(nameof(concept));
            }

            var result = new ConceptTemplate
            {
                ConceptTypeName = concept.GetType().FullName,
                ConceptXml = this.GetConceptTemplateSerializedXml(concept)
            };

            IDataSourceReferencer dataSourceReferencer = concept as IDataSourceReferencer;
            if (dataSourceReferencer != null)
            {
                result.DataSourceReferencer = new DataSourceReferencer(dataSourceReferencer);
            }
            else
            {
                IPlottableDataSourceReferencer plottableDataSourceReferencer = concept as IPlottableDataSourceReferencer;
                if (plottableDataSourceReferencer != null)
                {
                    result.PlottableDataSourceReferencer = new PlottableDataSourceReferencer(plottableDataSourceReferencer);
                }
            }

            CompositeConcept compositeConcept = concept as CompositeConcept;
            if (compositeConcept != null)
            {
                foreach (Concept compositeObjectChild in compositeConcept.Children)
                {
                    result.Children.Add(this.CreateConceptTemplate(compositeObjectChild));
                }
            }

            return result;
        }

        /// <summary>
        /// Deep-copies a concept by serializing it to XML in memory and reading it back. The seek
        /// rewinds the stream, which sits at its end after writing.
        /// </summary>
        private IConcept CreateConceptCopy(IConcept concept)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                this.SerializationService.Serialize(concept, stream, SerializationFormat.XML);
                stream.Seek(0, SeekOrigin.Begin);

                return this.SerializationService.Deserialize(stream, SerializationFormat.XML);
            }
        }

        /// <summary>
        /// `ToArray` returns the whole buffer regardless of the stream position, so no rewind is
        /// needed before decoding as UTF-8.
        /// </summary>
        private string GetSerializedXml(IConcept concept)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                this.SerializationService.Serialize(concept, stream, SerializationFormat.XML);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private string GetConceptTemplateSerializedXml(IConcept concept)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                this.SerializationService.Serialize(concept, stream, SerializationFormat.XML);
                var xml = XElement.Parse(Encoding.UTF8.GetString(stream.ToArray()));

                // Only direct child elements named `Children` are removed; the local-name match
                // ignores namespaces. `ToList` snapshots them so that removal does not disturb the
                // lazy `Elements` enumeration.
                foreach (var element in xml.Elements().Where(e => e.Name.LocalName == "Children").ToList())
                {
                    element.Remove();
                }

                return xml.ToString();
            }
        }

        /// <summary>
        /// Recreates a concept from its template XML, then adds it and its child templates to
        /// `parent`. Data source type settings are restored from the template, while the live
        /// source links are cleared. Children are added to the new concept before the concept
        /// itself is added, depth first. Unreadable XML traces an error and returns null.
        /// </summary>
        private Concept AddConceptByConceptTemplate(ICompositeConcept parent, ConceptTemplate conceptTemplate)
        {
            string conceptXml = conceptTemplate.ConceptXml;

            Concept newConcept;
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(conceptXml)))
            {
                newConcept = this.SerializationService.Deserialize(stream, SerializationFormat.XML) as Concept;
            }

            if (newConcept == null)
            {
                this.TraceError("Fail to create concept from file.");
                return null;
            }

            IDataSourceInfo dataSourceInformation = newConcept as IDataSourceInfo;

            IDataSourceReferencer dataSourceReferencer = newConcept as IDataSourceReferencer;
            if (dataSourceReferencer != null)
            {
                if (dataSourceInformation != null)
                {
                    dataSourceInformation.SourcePropertyType = conceptTemplate.DataSourceReferencer.SourcePropertyType;
                    dataSourceInformation.ItemsSourceType = conceptTemplate.DataSourceReferencer.ItemsSourceType;
                    dataSourceInformation.SubItemsSourceType = conceptTemplate.DataSourceReferencer.SubItemsSourceType;
                }

                // The sources themselves are cleared, so the imported concept starts unbound even
                // if the XML carried source values.
                dataSourceReferencer.Source = null;
                dataSourceReferencer.ItemsSource = null;
                dataSourceReferencer.SubItemsSource = null;
            }

            IPlottableDataSourceReferencer plottableDataSourceReferencer = newConcept as IPlottableDataSourceReferencer;
            if (plottableDataSourceReferencer != null)
            {
                if (dataSourceInformation != null)
                {
                    dataSourceInformation.SourcePropertyType = conceptTemplate.PlottableDataSourceReferencer.SourcePropertyType;
                    dataSourceInformation.ItemsSourceType = conceptTemplate.PlottableDataSourceReferencer.ItemsSourceType;
                    dataSourceInformation.SubItemsSourceType = conceptTemplate.PlottableDataSourceReferencer.SubItemsSourceType;
                }

                plottableDataSourceReferencer.Source = null;
                plottableDataSourceReferencer.ItemsSource = null;
                plottableDataSourceReferencer.SubItemsSource = null;
            }

            IConceptFromTemplate conceptFromTemplate = newConcept as IConceptFromTemplate;
            if (conceptFromTemplate != null)
            {
                // Lets the concept know it came from a template; this flag is set before it is
                // attached to `parent`.
                conceptFromTemplate.FromConceptTemplate = true;
            }

            ICompositeConcept compositeConcept = newConcept as ICompositeConcept;
            if (compositeConcept != null)
            {
                foreach (var childConceptTemplate in conceptTemplate.Children)
                {
                    this.AddConceptByConceptTemplate(compositeConcept, childConceptTemplate);
                }
            }

            this.AddConcept(parent, newConcept);
            return newConcept;
        }

        /// <summary>
        /// Deserializes a `ConceptTemplate` from `filePath`. A missing file, bad XML or any other
        /// exception is traced and returns null instead of throwing.
        /// </summary>
        private IConceptTemplate ImportConceptTemplate(string filePath)
        {
            IConceptTemplate conceptTemplate;
            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer formatter = new XmlSerializer(typeof(ConceptTemplate));
                    conceptTemplate = formatter.Deserialize(fileStream) as IConceptTemplate;
                }
            }
            catch (Exception ex)
            {
                this.ExceptionService.Trace(ex);
                conceptTemplate = null;
            }

            return conceptTemplate;
        }

        /// <summary>
        /// Both arguments must be non-null. The concept gets new ids before its name is made unique
        /// within `parent`, and only then is it added and bound via `OnAdded`. A non-`Concept`
        /// reaches `RemapConceptsIdAndRelations` as null and keeps its ids.
        /// </summary>
        private void AddConcept(ICompositeConcept parent, IConcept concept)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (concept == null)
            {
                throw new ArgumentNullException(nameof(concept));
            }

            RemapConceptsIdAndRelations(concept as Concept);

            // Suggest a non-conflicting name
            var uniqueConceptName = parent.SuggestConceptName(concept.Name);

            // Apply the unique name. This has to be done before RefreshParentNodeBinding().
            concept.Name = uniqueConceptName;

            parent.Add(concept);
            this.OnAdded(concept);
        }

        /// <summary>
        /// Runs `commands` inside a `ModelTransaction`, which uses the workspace's undo/redo
        /// service only when `SupportUndo` is set. On success the transaction completes and the
        /// script result is returned. On a `ScriptException` it completes only when
        /// `CompleteTransactionOnException` is set. Any other failure leaves it incomplete. Both
        /// failure paths return null.
        /// </summary>
        public override object ExecuteScript(string commands, ScriptExecutionOptions options)
        {
            using (ModelTransaction transaction = new ModelTransaction(
                options.SupportUndo ? this.GetCurrentWorkspace()?.GetUndoRedoService() : null,
                this.changeNotificationService as IChangeNotificationServiceControl,
                this.renderingService,
                null,
                null))
            {
                object result;
                if (this.TryExecuteScript(commands, out result))
                {
                    transaction.Complete();
                    return result;
                }

                if (result is ScriptException)
                {
                    if (options.CompleteTransactionOnException)
                    {
                        transaction.Complete();
                    }

                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Builds the undo record for a method call by turning the call into script. During undo or
        /// redo, and with no undo/redo service, the scope gets empty commands and no variables, so
        /// replays are not recorded again. Otherwise the instance and arguments are named, their
        /// existing bindings are removed and rebuilt as reference statements, the invocation is
        /// appended, and the names are bound again. `assignTo`, when given, is added to the name
        /// map with a null value before binding.
        /// </summary>
        public override UndoTransactionScope BeginInvokeMethodUndoScope(string assignTo, IScriptableObject instance, string methodName, params object[] arguments)
        {
            var scriptingService = this.ScriptingService;
            var scriptBuilder = this.ScriptBuilder;
            var undoRedoService = this.UndoRedoService;

            string commands = string.Empty;
            Dictionary<string, object> variables = new Dictionary<string, object>();

            if (undoRedoService != null && !undoRedoService.IsInUndoScope && !undoRedoService.IsInRedoScope)
            {
                // The instance is included even when null, as it is for every call made from this
                // class.
                List<object> allReferencedObjects = new List<object> { instance };
                foreach (var argument in arguments)
                {
                    allReferencedObjects.Add(argument);
                }

                var referenceNames = allReferencedObjects.GetReferenceNames();
                Dictionary<string, object> referencesReset = scriptingService.RemoveReferencesInContext(referenceNames);

                commands = scriptBuilder.BuildReferenceStatements(referencesReset) + scriptBuilder.InvokeMethod(assignTo, instance, methodName, referenceNames, arguments);
                if (assignTo != null)
                {
                    referenceNames[assignTo] = null;
                }

                variables = scriptingService.BindVariables(referenceNames);
            }

            return new UndoTransactionScope(undoRedoService, commands, variables);
        }

        /// <summary>
        /// Executes `commands`, journaling every statement and letting `OnStatementExecuted` decide
        /// each statement's success. A `ScriptException` writes each flattened message to the
        /// journal as a JavaScript comment. Other exceptions are traced. On failure, `result` holds
        /// the exception and the method returns false.
        /// </summary>
        private bool TryExecuteScript(string commands, out object result)
        {
            try
            {
                result = this.ScriptingService.Execute(
                    commands,
                    null,
                    (statement, lineNumber, ex) =>
                    {
                        this.JournalStatement(statement);
                        return OnStatementExecuted(this.ScriptingService, this.changeNotificationService, statement, lineNumber, ex);
                    });
                return true;
            }
            catch (ScriptException exception)
            {
                foreach (Exception innerException in exception.Flatten())
                {
                    this.JournalService.AppendJavaScriptComment(innerException.Message);
                }

                result = exception;
                return false;
            }
            catch (Exception exception)
            {
                this.ExceptionService.Trace(exception);
                result = exception;
                return false;
            }
        }

        private void JournalStatement(string statement)
        {
            // Matches assignments such as `b1 = Reference("Model/Beam1")`. That gives groups "b1"
            // and "Model/Beam1", rebuilt as `b1 = Reference("Model/Beam1");`, which becomes the
            // undo/redo action name. Statements of any other shape add nothing.
            Regex regex = new Regex(@"([\w$_]+)\s*=\s*Reference\s*\(\s*""(.*)""\s*\)");
            Match match = regex.Match(statement);
            if (match.Success)
            {
                var redoMethodName = match.Groups[1].Value + " = Reference(\"" + match.Groups[2].Value + "\");";

                this.UndoRedoService.AddUndoRedoAction(new CompositeUndoRedoAction(redoMethodName, null));
            }
        }

        /// <summary>
        /// Temporarily replaces the workspace's startup directory and puts back the value captured
        /// at construction when disposed. It is meant to be used in a `using` block around script
        /// execution.
        /// </summary>
        protected class SettingStartupDirectoryScope : IDisposable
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

        /// <summary>
        /// Keys for the paste errors raised with this class as the localization owner, separate
        /// from the base class's keys.
        /// </summary>
        private enum LocalizationKeys
        {
            CannotPasteClipboardIsEmpty,

            CannotPasteInvalidClipboardData,

            CannotPasteInvalidTarget,
        }
    }
}
