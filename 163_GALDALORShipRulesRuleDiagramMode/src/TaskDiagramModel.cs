/*
 * Holds a task diagram (a root model view of connected items, plus task sessions, references,
 * namespaces and revisions) and turns it into a tree of tasks through a RuleServiceClient.
 * CreateTaskModelFromModelView finds the Start item and creates its run. LoopConnections then
 * walks the outgoing connections, and CreateTaskAndSetBreakPoints and CreateTask create a task for
 * each successor. A stack of ParentEntry values records which enclosing task a join must return
 * to, and child or linked diagrams are built recursively before compiled links are generated.
 * Saving runs on a background task: it swaps the baseline revision into the root view, serializes
 * the model to XML and writes the file only when its content differs from what is on disk.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Threading.Tasks;
using GALDALOR.ShipRules.Common;
using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common.Model.Revisions;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    /// <summary>
    /// The XmlInclude attributes tell XmlSerializer about the item and view types reachable from
    /// the model, so derived instances can be written and read back without being declared
    /// elsewhere.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(TaskItem))]
    [XmlInclude(typeof(TaskItemType))]
    [XmlInclude(typeof(RuleItem))]
    [XmlInclude(typeof(ModelViewItem))]
    [XmlInclude(typeof(ModelView))]
    public class TaskDiagramModel : ICloneable
    {
        #region Private members

        /// <summary>
        /// Revision list. AddBaselineToCollection inserts the baseline at index 0, and
        /// ResolveRevision removes the entry at index 0, so the baseline is expected in the first
        /// slot while the model is being saved.
        /// </summary>
        private List<RevisionModelView> _revisionModels = new List<RevisionModelView>();
        private ModelView _rootModelView;
        private List<TaskSession> _taskSessions = new List<TaskSession>();
        /// <summary>
        /// Current revision id; 0 makes CurrentRevisionDescription fall back to the baseline
        /// description.
        /// </summary>
        private int _curRevision = 0;
        private string _curRevDesc;
        /// <summary>
        /// Baseline revision id; while it is 0, BaselineRevisionDescription reports the fixed text
        /// "Baseline" instead of _baselineRevDesc.
        /// </summary>
        private int _baselineRevision = 0;
        private string _baselineRevDesc;
        /// <summary>
        /// Task item types searched by GetTaskItemType. No public property exposes this list, so
        /// XmlSerializer neither writes nor restores it; it starts empty, and lookups return null
        /// until something fills it.
        /// </summary>
        private List<TaskItemType> _taskItems;
        private ObservableCollection<string> _references = new ObservableCollection<string>();
        private ObservableCollection<string> _namespaces = new ObservableCollection<string>();
        private List<string> _messages = new List<string>();
        private string _filePath;
        /// <summary>
        /// Marked XmlIgnore through its property, so after loading it holds whatever the
        /// constructor set (0).
        /// </summary>
        private int _modelViewItemID = 0;
        /// <summary>
        /// Debug condition handed to most client creation calls in CreateTask and GetStartItem;
        /// empty by default, and ExecuteScript tasks use it only when they carry no rule event
        /// condition of their own.
        /// </summary>
        private string _debugCondition = "";

        #endregion

        #region Public members

        /// <summary>
        /// The root view is created with a back-reference to this model; XmlSerializer also runs
        /// this constructor before it fills in the saved properties.
        /// </summary>
        public TaskDiagramModel()
        {
            _rootModelView = new ModelView(this, ModelView.EnumModelViewSize.XXL);
            _taskItems = new List<TaskItemType>();
            _modelViewItemID = 0;
        }

        /// <summary>
        /// Appended to file names that have no extension in SaveXMLFile; the dot is added there,
        /// not stored here.
        /// </summary>
        public static string FileExtension = "taskDiagram";

        public List<TaskSession> TaskSessions
        {
            get { return _taskSessions; }
            set { _taskSessions = value; }
        }

        /// <summary>
        /// File name part of FilePath, for example "Hull.taskDiagram" for a path ending in that
        /// name; a null FilePath gives null.
        /// </summary>
        public string TaskDiagramModelName
        {
            get { return Path.GetFileName(this.FilePath); }
        }


        public ObservableCollection<string> References
        {
            get { return _references; }
            set { _references = value; }
        }
        /// <summary>
        /// Adds the reference only once, to whichever collection the References property currently
        /// holds.
        /// </summary>
        public void AddReference(string reference)
        {
            if (!References.Contains(reference))
            {
                References.Add(reference);
            }
        }
        /// <summary>
        /// Collects the references of this model and of every model linked from its root view,
        /// without duplicates, in the order they are first met.
        /// </summary>
        public List<string> GetReferences()
        {
            List<string> references = new List<string>();
            GetReferencesReqursive(references, 0);
            return references;
        }
        /// <summary>
        /// Depth guard: the top call runs at level 1, and a model reached through k links runs at
        /// level k+1, so models up to nine links deep are included and cyclic links stop there.
        /// </summary>
        private void GetReferencesReqursive(List<string> references, int level)
        {
            level++;
            if (level > 10) return;
            foreach (string reference in this.References)
            {
                if (!references.Contains(reference))
                {
                    references.Add(reference);
                }
            }
            // Only items directly in the root view are scanned for links; links inside child views
            // of Run items are not followed here.
            foreach (ModelViewItem childModelViewItem in _rootModelView.ModelViewItems)
            {
                if (childModelViewItem.LinkModelView != null)
                {
                    childModelViewItem.LinkModelView.Model.GetReferencesReqursive(references, level);
                }
            }
        }

        public ObservableCollection<string> Namespaces
        {
            get { return _namespaces; }
            set { _namespaces = value; }
        }
        /// <summary>
        /// Same traversal and depth limit as GetReferences, applied to the namespace collections of
        /// this model and its linked models.
        /// </summary>
        public List<string> GetNamespaces()
        {
            List<string> namespaces = new List<string>();
            GetNamespacesReqursive(namespaces, 0);
            return namespaces;
        }
        private void GetNamespacesReqursive(List<string> namespaces, int level)
        {
            level++;
            if (level > 10) return;
            foreach (string namespaceString in this.Namespaces)
            {
                if (!namespaces.Contains(namespaceString))
                {
                    namespaces.Add(namespaceString);
                }
            }
            foreach (ModelViewItem childModelViewItem in _rootModelView.ModelViewItems)
            {
                if (childModelViewItem.LinkModelView != null)
                {
                    childModelViewItem.LinkModelView.Model.GetNamespacesReqursive(namespaces, level);
                }
            }
        }
        /// <summary>
        /// Ignores a namespace that is already present, so AddNamespaces can be fed overlapping
        /// lists.
        /// </summary>
        public void AddNameSpace(string strNamespace)
        {
            if (!Namespaces.Contains(strNamespace))
            {
                Namespaces.Add(strNamespace);
            }
        }
        public void AddNamespaces(List<string> listNamespaces)
        {
            foreach (string strNamespace in listNamespaces)
            {
                this.AddNameSpace(strNamespace);
            }
        }
        public List<string> Messages
        {
            get { return _messages; }
            set { _messages = value; }
        }
        /// <summary>
        /// Messages are appended without duplicate checks; CreateTask uses this for warnings before
        /// it raises a fatal error.
        /// </summary>
        public void AddMessage(string message)
        {
            _messages.Add(message);
        }

        /// <summary>
        /// Not serialized; SelectSessionByFileName sets it and RemoveSessionByFileName clears it
        /// when that session is removed.
        /// </summary>
        [XmlIgnore()]
        public TaskSession CurrentSession { get; set; }
        public ModelView RootModelView
        {
            get { return _rootModelView; }
            set { _rootModelView = value; }
        }

        /// <summary>
        /// Runtime-only view, excluded from the XML file.
        /// </summary>
        [XmlIgnore()]
        public ModelView TempBaselineRootModelView { get; set; }


        public List<RevisionModelView> RevisionModels
        {
            get { return _revisionModels; }
            set { _revisionModels = value; }
        }
        public int CurrentRevisionId
        {
            get { return _curRevision; }
            set { _curRevision = value; }
        }
        /// <summary>
        /// While the current revision id is 0, the getter returns the baseline description, so the
        /// stored _curRevDesc is only used for non-zero revisions.
        /// </summary>
        public string CurrentRevisionDescription
        {
            get { return (_curRevision != 0) ? _curRevDesc : BaselineRevisionDescription; }
            set { _curRevDesc = value; }
        }
        public int BaselineRevisionId
        {
            get { return _baselineRevision; }
            set { _baselineRevision = value; }
        }
        public string BaselineRevisionDescription
        {
            // Falls back to "Baseline" when the baseline id is 0, whatever was stored in
            // _baselineRevDesc.
            get { return (_baselineRevision != 0) ? _baselineRevDesc : "Baseline"; }
            set { _baselineRevDesc = value; }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        /// <summary>
        /// Runtime counter excluded from serialization.
        /// </summary>
        [XmlIgnore()]
        public int ModelViewItemID
        {
            get { return _modelViewItemID; }
            set { _modelViewItemID = value; }
        }
        public string DebugCondition
        {
            get { return _debugCondition; }
            set { _debugCondition = value; }
        }

        /// <summary>
        /// Creates a fresh model that shares only the reference and namespace strings and the file
        /// path; the new model gets a new empty root view and no sessions, revisions or debug
        /// condition.
        /// </summary>
        public TaskDiagramModel Copy()
        {
            TaskDiagramModel model = new TaskDiagramModel();
            foreach (string reference in this._references)
            {
                model.References.Add(reference);
            }
            foreach (string strNamespace in this._namespaces)
            {
                model.Namespaces.Add(strNamespace);
            }
            model.FilePath = this.FilePath;
            return model;
        }
        /// <summary>
        /// Picks the first session whose script path matches, ignoring case and slash direction,
        /// where either path may contain the other; throws through FatalError if none match.
        /// </summary>
        public void SelectSessionByFileName(string scriptFileName)
        {
            bool found = false;
            foreach (TaskSession session in TaskSessions)
            {
                // Normalizing both sides lets "Scripts\Run.cs" match "c:/proj/scripts/run.cs",
                // because the lower-cased, slash-converted name is a substring of the session
                // path.
                string scriptFileSession = session.ScriptFile.ToLower().Replace('\\', '/');
                string scriptFileNameLocal = scriptFileName.ToLower().Replace('\\', '/');
                if (scriptFileSession.Contains(scriptFileNameLocal) || scriptFileNameLocal.Contains(scriptFileSession))
                {
                    CurrentSession = session;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                FatalError("Session not found: " + scriptFileName);
            }
        }
        /// <summary>
        /// Removes only the first session whose script path matches exactly, including case; if
        /// nothing matches, nothing changes.
        /// </summary>
        public void RemoveSessionByFileName(string scriptFileName)
        {
            foreach (TaskSession session in TaskSessions)
            {
                if (session.ScriptFile == scriptFileName)
                {
                    if (CurrentSession == session)
                    {
                        CurrentSession = null;
                    }
                    // Leaving the loop right after Remove keeps the enumerator from being advanced
                    // over a list that was just modified.
                    TaskSessions.Remove(session);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true unconditionally, so any caller that asks treats the model as modified.
        /// </summary>
        public bool IsDirty()
        {
            return true;
        }

        /// <summary>
        /// Linear search of _taskItems returning the first type with the given enum value, or null.
        /// </summary>
        public TaskItemType GetTaskItemType(EnumItemTypes enumItemType)
        {
            foreach (TaskItemType taskItemtype in _taskItems)
            {
                if (taskItemtype.EnumItemType == enumItemType)
                {
                    return taskItemtype;
                }
            }
            return null;
        }
        /// <summary>
        /// Same search by exact, case-sensitive name.
        /// </summary>
        public TaskItemType GetTaskItemType(string taskItemName)
        {
            foreach (TaskItemType taskItemtype in _taskItems)
            {
                if (taskItemtype.Name == taskItemName)
                {
                    return taskItemtype;
                }
            }
            return null;
        }
        /// <summary>
        /// Delegates the search to the root view; parentTask is passed by reference so that view's
        /// search can report the item that holds the match.
        /// </summary>
        public ModelViewItem GetModelViewItemFromTaskRef(TaskReference reference, ref ModelViewItem parentTask)
        {
            return RootModelView.FindModelViewItemFromTaskRef_Recursive(reference, ref parentTask);
        }

        public bool RunTaskModelCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Create the tasks of the model view, set their breakpoints and create the compiled links
        /// </summary>
        public bool CreateTaskModelFromModelView(RuleServiceClient client, ModelView modelView, TaskReference parentTask, TaskReference rootTask, string testScript, string taskModelDir, bool doCompileChildLinks, RevisionManager manager)
        {
            // Start item first, so the walk has a TaskRef to hang successors on; if the view has
            // no Start item, or its run cannot be created, nothing else is built and false is
            // returned.
            ModelViewItem startName = GetStartItem(client, modelView, parentTask, taskModelDir);
            if (startName == null)
            {
                return false;
            }

            // Breakpoints need the TaskRef that GetStartItem just assigned, so they are set after
            // it.
            UpdateBreakPoints(client, startName);

            // Each diagram, including each child or linked diagram built recursively, gets its own
            // empty parent stack.
            if (!LoopConnections(client, startName, parentTask, rootTask, new Stack<ParentEntry>(), testScript, taskModelDir, doCompileChildLinks, manager))
            {
                return false;
            }

            // Compiled links run after the whole walk because they read the TaskRef of each link
            // item, which is only set during LoopConnections.
            this.CreateCompiledLinks(client, modelView, testScript, taskModelDir, doCompileChildLinks, manager);

            return true;
        }

        private ModelViewItem GetStartItem(RuleServiceClient client, ModelView modelView, TaskReference parentTask, string taskModelDir)
        {
            // Get only a single startItem for the model at the first level compilation
            // Refresh the startItem for the refered model if we are calling a compiled link

            ModelViewItem startItem = this.FindStartItem(modelView);
            if (startItem == null)
            {
                return null;
            }

            // The Start run is created under the caller's parent task; for a child or linked
            // diagram that parent is the TaskRef of the Run or TaskLink item that contains it.
            TaskReference taskRef = client.CreateRun(parentTask, "Start", true, startItem.UserObject, _debugCondition);
            if (taskRef == null)
            {
                return null;
            }

            startItem.TaskRef = taskRef;

            // The diagram name is the last segment of taskModelDir without extension, so a
            // directory ".../Hull" and an input "Draft" produce a check named "Hull_Check_Draft".
            CreateCheckInput(client, startItem, startItem.TaskRef, Path.GetFileNameWithoutExtension(taskModelDir));

            return startItem;
        }

        /// <summary>
        /// Only TaskItems of type TaskLink are considered. A compiled task is requested when the
        /// item asks for it or when doCompileChildLinks cascades from above, and link items that
        /// were never built (null TaskRef) are skipped.
        /// </summary>
        public void CreateCompiledLinks(RuleServiceClient client, ModelView modelView, string testScript, string taskModelDir, bool doCompileChildLinks, RevisionManager manager)
        {
            // Compile Task links after all tasks are compiled
            var items = modelView.ModelViewItems.OfType<TaskItem>();
            foreach (TaskItem modelViewItem in items)
            {
                if (modelViewItem.TaskType.EnumTaskType == EnumTaskTypes.TaskLink)
                {
                    if (modelViewItem.DoCompileLink || doCompileChildLinks)
                    {
                        // Create the compiled task linked to the other task
                        TaskReference taskRef = modelViewItem.TaskRef;
                        if (taskRef != null)
                        {
                            // Example: project "P", link item "Deck.taskDiagram" and a current
                            // revision starting at 3 give "CP_Deck_3"; with a revision of 0 or
                            // less the suffix is left off.
                            string taskName = "C" + client.GetProjectName() + "_" + Path.GetFileNameWithoutExtension(modelViewItem.Name);
                            int revisionId = manager.GetCurrentRevisionItem().From;

                            if (revisionId > 0)
                            {
                                taskName += "_" + revisionId.ToString();
                            }

                            // A failed compilation stops everything, because FatalError throws.
                            if (!client.CreateCompiledLinks(taskRef, taskName, testScript, taskModelDir))
                            {
                                FatalError("Generating compiled taskmodel failed. " + taskName);
                            }
                        }
                    }
                    // Linked diagrams are descended into even when this link itself was not
                    // compiled, so nested links marked DoCompileLink are still handled.
                    if (modelViewItem.LinkModelView != null)
                    {
                        this.CreateCompiledLinks(client, modelViewItem.LinkModelView, testScript, taskModelDir, doCompileChildLinks, manager);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one input check under the Start run for each input variable of the Start item; the
        /// cast assumes the Start item is a TaskItem.
        /// </summary>
        private void CreateCheckInput(RuleServiceClient client, ModelViewItem startModelItem, TaskReference parentTask, string diagramName)
        {
            // input parameters
            TaskItem taskItem = (TaskItem)startModelItem;
            foreach (TaskPropertyEntry inputVariable in taskItem.InputVariables)
            {
                client.CreateCheckInput(parentTask, diagramName + "_Check_" + inputVariable.Name, null, inputVariable.Name, inputVariable.TypeName, taskItem.DoWriteLog, inputVariable.OptionalValue);
            }
        }

        /// <summary>
        /// Returns the first Start item of the given view, or null when it has none.
        /// </summary>
        public ModelViewItem FindStartItem(ModelView modelView)
        {
            foreach (var modelViewItem in modelView.ModelViewItems)
            {
                if (modelViewItem.ItemType == EnumItemTypes.Start)
                {
                    return modelViewItem;
                }
            }
            return null;
        }
        /// <summary>
        /// Searches only the root view, unlike FindStartItem, which takes the view to search.
        /// </summary>
        public ModelViewItem FindEndItem()
        {
            foreach (var modelViewItem in _rootModelView.ModelViewItems)
            {
                if (modelViewItem.ItemType == EnumItemTypes.End)
                {
                    return modelViewItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the diagram depth first from item. Each case creates the successor's task under
        /// the right parent, then continues from that successor. Entries pushed on parentStack by
        /// loops, conditionals and forks are popped at LoopEnd, EndConditional or joining items, so
        /// the walk returns to the enclosing task.
        /// </summary>
        private bool LoopConnections(RuleServiceClient client, ModelViewItem item, TaskReference parentTask, TaskReference rootTask, Stack<ParentEntry> parentStack, string testScript, string taskModelDir, bool doCompileChildLinks, RevisionManager manager)
        {
            List<ModelViewConnection> fromConnections = item.GetConnectionsFromModelViewItem();
            // An item with no outgoing connections ends this path successfully, which is how End
            // items and dangling branches stop.
            if (fromConnections.Count == 0)
            {
                return true;
            }

            // Loop end: the item gets a placeholder TaskRef under the loop body. The walk
            // continues after the loop under the parent that the matching LoopStart pushed, so the
            // following tasks become siblings of the loop rather than children of its body.
            if (item.ItemType == EnumItemTypes.LoopEnd)
            {
                // Mother
                item.TaskRef = new TaskReference() { ParentTaskReference = parentTask };
                ModelViewConnection nextConnection = fromConnections[0];
                ModelViewItem nextModelViewItem = item.ModelView.GetModelViewItemFromID(nextConnection.To.Oid, false);

                // Relies on a matching push by a LoopStart or Conditional earlier on this path; an
                // empty stack makes Pop throw.
                ParentEntry parentEntry = parentStack.Pop();
                if (!CreateTaskAndSetBreakPoints(client, parentEntry.ParentTask, rootTask, nextModelViewItem, parentStack, testScript, taskModelDir, doCompileChildLinks, manager))
                {
                    return false;
                }

                return LoopConnections(client, nextModelViewItem, parentEntry.ParentTask, rootTask, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
            }
            else if (item.ItemType == EnumItemTypes.EndConditional)
            {
                // Mother
                item.TaskRef = new TaskReference() { ParentTaskReference = parentTask };
                ModelViewConnection nextConnection = fromConnections[0];
                ModelViewItem nextModelViewItem = item.ModelView.GetModelViewItemFromID(nextConnection.To.Oid, false);

                ParentEntry parentEntry = parentStack.Pop();
                if (!CreateTaskAndSetBreakPoints(client, parentEntry.ParentTask, rootTask, nextModelViewItem, parentStack, testScript, taskModelDir, doCompileChildLinks, manager))
                {
                    return false;
                }

                return LoopConnections(client, nextModelViewItem, parentEntry.ParentTask, rootTask, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
            }
            else if (fromConnections.Count == 1 && item.ItemType == EnumItemTypes.LoopStart)
            {
                ModelViewConnection nextConnection = fromConnections[0];
                ModelViewItem nextModelViewItem = item.ModelView.GetModelViewItemFromID(nextConnection.To.Oid, false);
                parentStack.Push(new ParentEntry(item, item.TaskRef.ParentTaskReference.ParentTaskReference));
                // Body items are created under the DoTask; the result is not checked, and the walk
                // goes on either way.
                CreateTaskAndSetBreakPoints(client, item.TaskRef, rootTask, nextModelViewItem, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
                return LoopConnections(client, nextModelViewItem, item.TaskRef, rootTask, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
            }
            else if (fromConnections.Count == 1)
            {
                ModelViewConnection nextConnection = fromConnections[0];
                ModelViewItem nextModelViewItem = item.ModelView.GetModelViewItemFromID(nextConnection.To.Oid, false);

                if (CreateTaskAndSetBreakPoints(client, parentTask, rootTask, nextModelViewItem, parentStack, testScript, taskModelDir, doCompileChildLinks, manager))
                {
                    return LoopConnections(client, nextModelViewItem, parentTask, rootTask, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
                }
                else
                {
                    return true;
                }
            }
            else if (fromConnections.Count == 2 && item.ItemType == EnumItemTypes.Conditional)
            {
                // These are the ThenRun and ElseRun tasks that CreateTask passed into the
                // conditional.
                TaskReference taskRefThen = item.TaskRef.TaskRefThen;
                TaskReference taskRefElse = item.TaskRef.TaskRefElse;

                ModelViewConnection nextConnection = fromConnections[0];
                ModelViewItem nextModelViewItem = item.ModelView.GetModelViewItemFromID(nextConnection.To.Oid, false);
                List<ModelViewConnection> toConnections = nextModelViewItem.GetConnectionsToModelViewItem();
                // A successor is entered only if it is a TaskItem with at most one incoming
                // connection, or a Conditional or LoopStart with two. Other targets, such as a
                // merge point fed by both branches, are left for the branch walk that reaches them
                // and pops the stack.
                if (nextModelViewItem is TaskItem && toConnections.Count <= 1 || (nextModelViewItem is TaskItem && toConnections.Count == 2 && nextModelViewItem.ItemType == EnumItemTypes.Conditional) || (nextModelViewItem is TaskItem && toConnections.Count == 2 && nextModelViewItem.ItemType == EnumItemTypes.LoopStart))
                {
                    // A connection leaving from the left connector is the Then branch; any other
                    // side is treated as Else.
                    if (nextConnection.FromConnectorOrientation == ConnectorOrientation.Left)
                    {
                        TaskReference parent = taskRefThen;
                        if (!CreateTaskAndSetBreakPoints(client, parent, rootTask, nextModelViewItem, parentStack, testScript, taskModelDir, doCompileChildLinks, manager))
                        {
                            return false;
                        }
                        // Pushed after the branch's first item is created, so a join further down
                        // the branch pops this entry and returns to the conditional's own parent.
                        parentStack.Push(new ParentEntry(item, item.TaskRef.ParentTaskReference));
                        // The walk continues only if the first branch item actually got a task;
                        // the recursion's result is not checked.
                        if (nextModelViewItem.TaskRef != null)
                        {
                            LoopConnections(client, nextModelViewItem, parent, rootTask, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
                        }
                    }
                    else
                    {
                        TaskReference parent = taskRefElse;
                        if (!CreateTaskAndSetBreakPoints(client, parent, rootTask, nextModelViewItem, parentStack, testScript, taskModelDir, doCompileChildLinks, manager))
                        {
                            return true; // Only Then Statement Exist
                        }
                        parentStack.Push(new ParentEntry(item, item.TaskRef.ParentTaskReference));
                        if (nextModelViewItem.TaskRef != null)
                        {
                            LoopConnections(client, nextModelViewItem, parent, rootTask, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
                        }
                    }
                }
                // Second outgoing connection, handled exactly like the first, so the order of the
                // two connections does not decide which is Then.
                nextConnection = fromConnections[1];
                nextModelViewItem = item.ModelView.GetModelViewItemFromID(nextConnection.To.Oid, false);
                toConnections = nextModelViewItem.GetConnectionsToModelViewItem();
                if (nextModelViewItem is TaskItem && toConnections.Count <= 1 || (nextModelViewItem is TaskItem && toConnections.Count == 2 && nextModelViewItem.ItemType == EnumItemTypes.Conditional) || (nextModelViewItem is TaskItem && toConnections.Count == 2 && nextModelViewItem.ItemType == EnumItemTypes.LoopStart))
                {
                    if (nextConnection.FromConnectorOrientation == ConnectorOrientation.Left)
                    {
                        TaskReference parent = taskRefThen;
                        if (!CreateTaskAndSetBreakPoints(client, parent, rootTask, nextModelViewItem, parentStack, testScript, taskModelDir, doCompileChildLinks, manager))
                        {
                            return false;
                        }
                        parentStack.Push(new ParentEntry(item, item.TaskRef.ParentTaskReference));
                        if (nextModelViewItem.TaskRef != null)
                        {
                            LoopConnections(client, nextModelViewItem, parent, rootTask, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
                        }
                    }
                    else
                    {
                        TaskReference parent = taskRefElse;
                        if (!CreateTaskAndSetBreakPoints(client, parent, rootTask, nextModelViewItem, parentStack, testScript, taskModelDir, doCompileChildLinks, manager))
                        {
                            return true;// Only Then Statement Exist
                        }
                        parentStack.Push(new ParentEntry(item, item.TaskRef.ParentTaskReference));
                        if (nextModelViewItem.TaskRef != null)
                        {
                            LoopConnections(client, nextModelViewItem, parent, rootTask, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
                        }
                    }
                }
                // Branch failures below the first item are not reported; the conditional case
                // always succeeds once both connections have been examined.
                return true;
            }
            else if (fromConnections.Count > 1)
            {
                TaskReference parent = client.CreateRun(parentTask, "RunTask", true, null, null);
                // One entry for the whole fork, so the join where the branches meet pops it and
                // returns to the parent of the forking item.
                parentStack.Push(new ParentEntry(item, item.TaskRef.ParentTaskReference));
                foreach (ModelViewConnection nextConnection in fromConnections)
                {
                    // Each branch is created and walked in connection order; failures of single
                    // branches are ignored.
                    ModelViewItem nextModelViewItem = item.ModelView.GetModelViewItemFromID(nextConnection.To.Oid, false);
                    CreateTaskAndSetBreakPoints(client, parent, rootTask, nextModelViewItem, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
                    LoopConnections(client, nextModelViewItem, parent, rootTask, parentStack, testScript, taskModelDir, doCompileChildLinks, manager);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Moves parentTask outwards once for each incoming connection of a joining item; for
        /// example, an item with three incoming connections climbs three levels through
        /// GetParentTask.
        /// </summary>
        private static TaskReference GetParentTaskReference(TaskReference parentTask, ModelViewItem toItem)
        {
            // The result of this call is discarded; IsGraphJoining fetches the connections again
            // itself.
            toItem.GetConnectionsToModelViewItem();
            int joins = 0;
            if (IsGraphJoining(out joins, toItem))
            {
                for (int i = 0; i < joins; i++)
                {
                    parentTask = GetParentTask(parentTask);
                }
            }
            return parentTask;
        }

        /// <summary>
        /// An item is a join when it has more than one incoming connection, except a LoopStart,
        /// whose extra connection is the loop-back; joinCount is then the number of incoming
        /// connections, otherwise 0.
        /// </summary>
        private static bool IsGraphJoining(out int joinCount, ModelViewItem toItem)
        {
            List<ModelViewConnection> toConnections = toItem.GetConnectionsToModelViewItem();
            joinCount = 0;
            bool isJoin = false;
            if (toConnections.Count > 1)
            {
                if (toItem.ItemType != EnumItemTypes.LoopStart)
                {
                    isJoin = true;
                    joinCount = toConnections.Count;
                }
            }
            return isJoin;
        }

        /// <summary>
        /// One step outwards in the task tree. The "DoTask", "ThenRun" and "ElseRun" wrappers sit
        /// under their ForEach, While or Conditional task, so two levels are skipped to leave the
        /// whole construct; a task without a parent is returned unchanged.
        /// </summary>
        private static TaskReference GetParentTask(TaskReference parentTask)
        {
            if (parentTask.TaskType == typeof(Conditional))
            {
                parentTask = parentTask.ParentTaskReference;
            }
            else if (parentTask.TaskType == typeof(ForEach))
            {
                parentTask = parentTask.ParentTaskReference;
            }
            else if (parentTask.TaskName == "DoTask")
            {
                parentTask = parentTask.ParentTaskReference.ParentTaskReference;
            }
            else if (parentTask.TaskName == "ThenRun" || parentTask.TaskName == "ElseRun")
            {
                parentTask = parentTask.ParentTaskReference.ParentTaskReference;
            }
            else if (parentTask.ParentTaskReference != null)
            {
                parentTask = parentTask.ParentTaskReference;
            }
            return parentTask;
        }

        /// <summary>
        /// Create taskreferences for all breakpoints. Call this before the selectioarrow is executed.
        /// </summary>
        private void UpdateBreakPoints(RuleServiceClient client, ModelViewItem item)
        {
            // Breakpoints are attached to item.TaskRef, so this must run after the item's task has
            // been created.
            if (item.HasBreakpointBefore == true)
            {
                client.DebugBreakAtTaskStart(item.TaskRef, item.HasBreakpointBefore, item.BreakConditionBefore);
            }
            if (item.HasBreakpointAfter == true)
            {
                client.DebugAtTaskCompleted(item.TaskRef, item.HasBreakConditionAfter, item.BreakConditionAfter);
            }
            // Each rule breakpoint carries the task's Oid and reference, so it is tied to this
            // particular task instance.
            if (item.RuleBreakPoints.Count > 0)
            {
                foreach (var breakpoint in item.RuleBreakPoints)
                {
                    client.AddRuleBreakPoint(breakpoint.RuleBase, breakpoint.RuleName, breakpoint.BreakBeforeAfter, breakpoint.Description, item.TaskRef.TaskOid, item.TaskRef, breakpoint.Path);
                }
            }
        }
        /// <summary>
        /// Asks only the root view.
        /// </summary>
        public bool HasRuleBreakPoints()
        {
            return _rootModelView.HasRuleBreakPoints();
        }
        /// <summary>
        /// Creates the task for one successor, sets its breakpoints and, for Run items with a child
        /// view or TaskLink items, builds that nested diagram under the new task. It returns false
        /// when there is nothing new to build, which LoopConnections uses to stop a path.
        /// </summary>
        private bool CreateTaskAndSetBreakPoints(RuleServiceClient client, TaskReference parentTask, TaskReference rootTask, ModelViewItem toItem, Stack<ParentEntry> parentStack, string testScript, string taskModelDir, bool doCompileChildLinks, RevisionManager manager)
        {
            if (toItem == null)
            {
                return false;
            }
            // An existing TaskRef means the item was already built by another path, so each item
            // is created only once per build.
            if (toItem.TaskRef != null)
            {
                return false;
            }
            List<ModelViewConnection> toConnections = toItem.GetConnectionsToModelViewItem();
            // LoopStart and EndConditional normally have one extra incoming connection (the
            // loop-back or the second branch). Example: a plain item with 2 incoming connections
            // gives 2 > 1 and pops the stack, while a LoopStart with 2 gives 2 > 2, false, so it
            // keeps the current parent.
            int startReduction = 0;
            if (toItem.ItemType == EnumItemTypes.LoopStart)
            {
                startReduction++;
            }
            else if(toItem.ItemType == EnumItemTypes.EndConditional)
            {
                startReduction++;                
            }
            if (toConnections.Count > 1 + startReduction) //condition
            {
                // Joining item: its task goes under the parent saved by the construct that split
                // the flow, not under the branch it was reached from.
                parentTask = parentStack.Pop().ParentTask;
            }
            // A non-TaskItem makes CreateTask return false; the failure cases inside it throw
            // through FatalError instead.
            if (!CreateTask(client, toItem, parentTask, doCompileChildLinks))
            {
                return false;
            }
            // End items get a placeholder reference here, so this block also runs for them, though
            // only Run and TaskLink items build anything further.
            if (toItem.TaskRef != null)
            {
                UpdateBreakPoints(client, toItem);
                if (toItem.ItemType == EnumItemTypes.Run && toItem.ChildModelView != null)
                {
                    // The child view's Start run is created under this Run item's task, so the
                    // child diagram nests inside it.
                    if (!CreateTaskModelFromModelView(client, toItem.ChildModelView, toItem.TaskRef, rootTask, testScript, taskModelDir, doCompileChildLinks, manager))
                    {
                        return false;
                    }
                }
                else if (toItem.ItemType == EnumItemTypes.TaskLink)
                {
                    // CreateTaskModelFromModelView
                    // call child Tasklink taskmodel
                    // create compiled link if cascading
                    bool cascadingComileLinks = doCompileChildLinks;
                    // A link that compiles itself makes every link inside its target compile too,
                    // even when the caller did not ask for it.
                    if (((TaskItem)toItem).DoCompileLink)
                    {
                        cascadingComileLinks = true;
                    }
                    // The linked view may still hold references from an earlier build; clearing
                    // them is needed because CreateTaskAndSetBreakPoints skips items that already
                    // have a TaskRef.
                    toItem.LinkModelView.ClearAllTaskReferences();
                    if (!CreateTaskModelFromModelView(client, toItem.LinkModelView, toItem.TaskRef, rootTask, testScript, taskModelDir, cascadingComileLinks, manager))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Example: "Sub Model.taskDiagram" becomes "Sub_Model_taskDiagram"; each replacement keeps
        /// the length unchanged, so the loop index stays valid.
        /// </summary>
        private string CreateTaskName(string originalName)
        {
            //replace '\\', '/', ' ', ',', '.' with '_'
            StringBuilder strBuilder = new StringBuilder(originalName);
            for (int i = 0; i < strBuilder.Length; i++)
            {
                if (strBuilder[i] == '\\' || strBuilder[i] == '/' || strBuilder[i] == ' ' || strBuilder[i] == ',' || strBuilder[i] == '.')
                {
                    strBuilder.Remove(i, 1);
                    strBuilder.Insert(i, '_');
                }
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Chooses the client call from the item's task type or item type, stores the new reference
        /// on the item and links it to its parent. Missing settings and failed client calls throw
        /// through FatalError; only a non-TaskItem gives false.
        /// </summary>
        private bool CreateTask(RuleServiceClient client, ModelViewItem mvItem, TaskReference parentTask, bool doCompileChildLinks)
        {
            TaskReference taskRef = null;
            if (mvItem is TaskItem)
            {
                TaskItem taskItem = mvItem as TaskItem;
                if (taskItem.TaskType.EnumTaskType == EnumTaskTypes.Run)
                {
                    // The parent is set on the returned reference as well, because GetParentTask
                    // and the stack logic navigate through ParentTaskReference.
                    taskRef = client.CreateRun(parentTask, CreateTaskName(taskItem.Name), true, taskItem.UserObject, _debugCondition);
                    if (taskRef != null)
                    {
                        taskRef.ParentTaskReference = parentTask;
                    }
                    else
                    {
                        FatalError("Error generating Task Group: " + taskItem.Name);
                    }
                    mvItem.TaskRef = taskRef;
                }
                else if (taskItem.TaskType.EnumTaskType == EnumTaskTypes.TaskLink)
                {
                    //create a parent task for the link, so we have a TaskReference for running.
                    TaskReference linkParentTask = client.CreateRun(parentTask, CreateTaskName("LinkParent" + taskItem.Name), true, taskItem.UserObject, _debugCondition);
                    // The wrapper holds the argument assignments before and after the link task,
                    // and the link task itself becomes its child.
                    linkParentTask.ParentTaskReference = parentTask;

                    List<FunctionParameter> paramIn = new List<FunctionParameter>();
                    List<FunctionParameter> paramOut = new List<FunctionParameter>();
                    List<DataObjectReference> paramType = new List<DataObjectReference>();
                    string paramResult = "";

                    //if there is no inputModelItem to base the input parameters on users are able to create input parameters
                    // as the linked model can change
                    TaskItem inputModelItem = taskItem.LinkModelView.ModelViewItems.Find(item => { if (item.ItemType == EnumItemTypes.Start) { return true; } else { return false; } }) as TaskItem;
                    // The linked diagram's Start item defines which inputs exist; the caller's
                    // inputs are matched to it by name, and caller inputs with no counterpart are
                    // skipped.
                    if (inputModelItem != null)
                    {
                        // Create the child links input variables as the parrent input variables
                        foreach (TaskPropertyEntry parentProperty in taskItem.InputVariables)
                        {
                            TaskPropertyEntry linkProperty = inputModelItem.InputVariables.Find(parentProperty.Name);
                            if (linkProperty != null)
                            {
                                // An empty value is filled from the optional value, which also
                                // changes the stored property; with neither set, building stops
                                // with the task path in the message.
                                if (string.IsNullOrEmpty(parentProperty.Value))
                                {
                                    // --------------------------------------------------------------------------
                                    // Error Handling: Check that all input arguments of the canvas are set
                                    // --------------------------------------------------------------------------

                                    if (string.IsNullOrEmpty(parentProperty.OptionalValue))
                                    {
                                        string path = TaskModelHelper.GetParentPath(parentTask);
                                        FatalError("Input Argument: " + parentProperty.Name + ", missing at Task:\n" + path + "/" + taskItem.Name);
                                    }
                                    else
                                    {
                                        parentProperty.Value = parentProperty.OptionalValue;
                                    }
                                }
                                // The pre-assignment copies the caller's value into the linked
                                // variable; it is only created when the linked Start item asks for
                                // input checks.
                                if (inputModelItem.DoCheckInput)
                                {
                                    client.CreateAssignArgument(linkParentTask, Path.GetFileNameWithoutExtension(taskItem.Name) + "_AssignArgument_" + linkProperty.Name, taskItem.UserObject, linkProperty.Name, linkProperty.TypeName, parentProperty.Value, linkProperty.OptionalValue);
                                }

                                // Each matched input lands in exactly one group: optimized inputs,
                                // outputs, the single result name (a later Result entry overwrites
                                // an earlier one) or a plain typed argument for the run link.
                                if (parentProperty.InputResult == EnumInputResult.Optimize)
                                {
                                    paramIn.Add(new FunctionParameter(linkProperty.Name, parentProperty.StartValue, parentProperty.MinValue, parentProperty.MaxValue, taskItem.OptimizeNumIterations));
                                }
                                else if (parentProperty.InputResult == EnumInputResult.Output)
                                {
                                    paramOut.Add(new FunctionParameter(linkProperty.Name, parentProperty.StartValue, parentProperty.MinValue, parentProperty.MaxValue, taskItem.OptimizeNumIterations));
                                }
                                else if (parentProperty.InputResult == EnumInputResult.Result)
                                {
                                    paramResult = linkProperty.Name;
                                }
                                else
                                {
                                    DataObjectReference doRef = new DataObjectReference();
                                    doRef.Name = linkProperty.Name;
                                    doRef.Type = linkProperty.TypeName;
                                    paramType.Add(doRef);
                                }

                            }
                        }
                    }
                    // Optimized links use the numeric-parameter groups, while plain links use only
                    // the typed arguments and the link's file name without extension.
                    if (taskItem.OptimizeResult)
                    {
                        taskRef = client.CreateRunFunction(linkParentTask, CreateTaskName(taskItem.Name), paramIn, paramResult, paramOut, taskItem.OptimizeType, taskItem.OptimizeMethod, taskItem.OptimizeNumIterations, taskItem.OptimizeMaxIterations, taskItem.ResultSet, taskItem.UserObject, _debugCondition);
                    }
                    else
                    {
                        string taskName = Path.GetFileNameWithoutExtension(taskItem.Name);
                        taskRef = client.CreateRunLink(linkParentTask, CreateTaskName(taskItem.Name), taskName, paramType, taskItem.DoCompileLink, taskItem.UserObject, _debugCondition);
                    }

                    if (taskRef != null)
                    {
                        // The link task hangs under the LinkParent wrapper, so moving outwards
                        // from it passes through the wrapper first.
                        taskRef.ParentTaskReference = linkParentTask;
                    }
                    else
                    {
                        string path = TaskModelHelper.GetParentPath(parentTask);
                        FatalError("Error generating Task Link: \n" + path + "/" + taskItem.Name);
                    }
                    mvItem.TaskRef = taskRef;
                    //Create the childLinks output variables as the parent output variables
                    if (inputModelItem != null)
                    {
                        // The post-assignment repeats the argument call with the source and target
                        // swapped relative to the pre-assignment, so the value runs from the
                        // linked variable back to the caller's.
                        if (inputModelItem.DoCheckInput)
                        {
                            foreach (TaskPropertyEntry parentProperty in taskItem.InputVariables)
                            {
                                TaskPropertyEntry linkProperty = inputModelItem.InputVariables.Find(parentProperty.Name);
                                if (linkProperty != null)
                                {
                                    if (client.CreateAssignArgument(linkParentTask, Path.GetFileNameWithoutExtension(taskItem.Name) + "_PostAssignArgument_" + linkProperty.Name, taskItem.UserObject, parentProperty.Value, linkProperty.TypeName, linkProperty.Name, linkProperty.OptionalValue) == null)
                                    {
                                        string path = TaskModelHelper.GetParentPath(parentTask);
                                        FatalError("Error generating AssignArgument Task: \n" + path + "/" + taskItem.Name);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (taskItem.TaskType.EnumTaskType == EnumTaskTypes.ExecuteScript)
                {
                    // Both a null and an empty script stop the build.
                    if (taskItem.Script == null || taskItem.Script == "")
                    {
                        FatalError("Error CreateTask: ExecuteScript task contains a non executing script");
                    }

                    string eventCondition = "";
                    // The item's own rule event condition takes precedence; when it is null or
                    // empty, the model-wide debug condition is used.
                    if (taskItem.RuleEventCondition != null && taskItem.RuleEventCondition.Length > 0)
                    {
                        eventCondition = taskItem.RuleEventCondition;
                    }
                    else
                    {
                        eventCondition = _debugCondition;
                    }
                    taskRef = client.CreateExecuteScript(parentTask, CreateTaskName(taskItem.Name), taskItem.Script, taskItem.UserObject, taskItem.DoCollectRuleEvents, eventCondition, doCompileChildLinks);
                    if (taskRef != null)
                    {
                        taskRef.ParentTaskReference = parentTask;
                    }
                    else
                    {
                        string path = TaskModelHelper.GetParentPath(parentTask);
                        FatalError("Error generating Script Task: \n" + path + "/" + taskItem.Name);
                    }
                    mvItem.TaskRef = taskRef;
                }
                else if (taskItem.ItemType == EnumItemTypes.LoopStart)
                {
                    // Loop items are recognized by item type, not task type. Every variant creates
                    // a parentless "DoTask" body plus a condition task under the current parent,
                    // and the two are linked at the end of this case.
                    TaskReference conditionRef = null;
                    if (taskItem.LoopType == EnumLoopType.LoopIndex)
                    {
                        /* add an index list task */
                        if (taskItem.VariableName == null)
                        {
                            string path = TaskModelHelper.GetParentPath(parentTask);
                            FatalError("Error CreateTask: Loop task VariableName not set! Task: \n" + path + "/" + taskItem.Name);
                        }
                        // Example: variable "i" creates an index list named "iList" from
                        // IndexStart to IndexEnd with IndexStep, and the ForEach iterates it as
                        // "int".
                        string listName = taskItem.VariableName + "List";
                        //create the "Do" task
                        taskRef = client.CreateRun(null, "DoTask", true, null, null);
                        if (taskRef == null)
                        {
                            FatalError("Error generating LoopStart Do Task: " + taskItem.Name);
                        }
                        //create for the index
                        if (client.CreateIndexList(parentTask, "CreateIndexListTask", listName, taskItem.IndexStart.ToString(), taskItem.IndexEnd.ToString(), taskItem.IndexStep.ToString()) == null)
                        {
                            FatalError("Error generating IndexList Task: " + taskItem.Name);
                        }

                        //create the foreach condition
                        conditionRef = client.CreateForEach(parentTask, CreateTaskName(taskItem.Name), taskItem.InSequence, taskRef, taskItem.VariableName, "int", listName, taskItem.UserObject, _debugCondition);
                        if (conditionRef == null)
                        {
                            FatalError("Error generating ForEach Task: " + taskItem.Name);
                        }

                    }
                    else if (taskItem.LoopType == EnumLoopType.LoopList)
                    {
                        if (taskItem.VariableName == null)
                        {
                            FatalError("Error CreateTask: Loop task VariableName not set ! Task: " + taskItem.Name);
                        }
                        else if (taskItem.ListName == null)
                        {
                            FatalError("Error CreateTask: Loop task ListName not set ! Task: " + taskItem.Name);
                        }
                        //create the "Do" task
                        taskRef = client.CreateRun(null, "DoTask", true, null, null);
                        if (taskRef == null)
                        {
                            FatalError("Error generating LoopList Do Task: " + taskItem.Name);
                        }
                        // For list loops, a script stands in for a missing user object, so it
                        // reaches the ForEach call.
                        if (taskItem.UserObject == null && !string.IsNullOrEmpty(taskItem.Script))
                        {
                            taskItem.UserObject = taskItem.Script;
                        }
                        //create the foreach condition
                        conditionRef = client.CreateForEach(parentTask, CreateTaskName(taskItem.Name), taskItem.InSequence, taskRef, taskItem.VariableName, taskItem.VariableType, taskItem.ListName, taskItem.UserObject, _debugCondition);
                        if (conditionRef == null)
                        {
                            FatalError("Error generating ForEach Task: " + taskItem.Name);
                        }
                    }
                    else if (taskItem.LoopType == EnumLoopType.LoopWhileCondition)
                    {
                        // For while loops, the Script property holds the loop condition itself.
                        if (taskItem.Script == null || taskItem.Script.Length <= 0)
                        {
                            FatalError("Error CreateTask: Loop task Condition not set ! Task: " + taskItem.Name);
                        }
                        //create the "Do" task
                        taskRef = client.CreateRun(null, "DoTask", true, null, null);
                        if (taskRef == null)
                        {
                            FatalError("Error generating LoopWhileCondition Do Task: " + taskItem.Name);
                        }
                        //create the while condition
                        conditionRef = client.CreateWhileCondition(parentTask, CreateTaskName(taskItem.Name), taskRef, taskItem.Script, taskItem.UserObject, _debugCondition);
                        if (conditionRef == null)
                        {
                            FatalError("Error generating WhileCondition Task: " + taskItem.Name);
                        }
                    }
                    // These links make the chain body, then loop condition, then enclosing task,
                    // which LoopConnections uses when it pushes the grandparent of a LoopStart's
                    // TaskRef.
                    taskRef.ParentTaskReference = conditionRef;
                    conditionRef.ParentTaskReference = parentTask;
                    mvItem.TaskRef = taskRef;
                }
                else if (taskItem.TaskType.EnumTaskType == EnumTaskTypes.Conditional)
                {
                    if (taskItem.Script == null || taskItem.Script == "")
                    {
                        FatalError("Error CreateTask: Conditional task contains a non executing script! Task: " + taskItem.Name);
                    }

                    // Always create then and else
                    TaskReference taskRefThen = client.CreateRun(null, "ThenRun", true, null, null);
                    TaskReference taskRefElse = client.CreateRun(null, "ElseRun", true, null, null);

                    // The Then and Else runs are passed into the conditional, and LoopConnections
                    // later reads them through TaskRefThen and TaskRefElse to place each branch.
                    taskRef = client.CreateConditional(parentTask, CreateTaskName(taskItem.Name), taskItem.Script, taskRefThen, taskRefElse, taskItem.UserObject, _debugCondition);

                    if (taskRef != null)
                    {
                        taskRef.ParentTaskReference = parentTask;
                    }
                    else
                    {
                        FatalError("Error generating Conditional Task: " + taskItem.Name);
                    }
                    taskItem.TaskRef = taskRef;
                }
                else if (taskItem.TaskType.EnumTaskType == EnumTaskTypes.ReadWriteHDF5)
                {
                    if (taskItem.RuleType == null)
                    {
                        FatalError("Error CreateTask: ReadWriteHDF5 task, RuleType parameter not set! Task: " + taskItem.Name);
                    }
                    if (taskItem.ArrayName == null)
                    {
                        FatalError("Error CreateTask: ReadWriteHDF5 task, ArrayName parameter not set! Task: " + taskItem.Name);
                    }
                    if (taskItem.HDF5Group == null)
                    {
                        FatalError("Error CreateTask: ReadWriteHDF5 task, HDF5Group parameter not set! Task: " + taskItem.Name);
                    }
                    if (taskItem.HDF5Table == null)
                    {
                        FatalError("Error CreateTask: ReadWriteHDF5 task, HDF5Table parameter not set! Task: " + taskItem.Name);
                    }

                    // For reads, ReplaceByKey sets the replace flag and ReplaceRows sets the
                    // append flag; any other mode leaves both false. Writes receive the mode value
                    // directly.
                    bool hdf5Append = false;
                    bool hdf5Replace = false;
                    if (taskItem.Replace == HDF5Mode.ReplaceByKey)
                    {
                        hdf5Replace = true;
                    }
                    else if (taskItem.Replace == HDF5Mode.ReplaceRows)
                    {
                        hdf5Append = true;
                    }
                    // A ReadWrite value that is neither Read nor Write leaves taskRef null, which
                    // leads to the fatal error below.
                    if (taskItem.ReadWrite == EnumHDF5ReadWrite.Read)
                    {
                        taskRef = client.CreateReadHDF5(parentTask, CreateTaskName(taskItem.Name), taskItem.RuleType, taskItem.ArrayName, taskItem.HDF5Group, taskItem.HDF5Table, hdf5Append, hdf5Replace, taskItem.KeyColumnIndex, taskItem.KeyValue, taskItem.RowIndexStart, taskItem.CountRows, taskItem.UserObject, _debugCondition);
                    }
                    else if (taskItem.ReadWrite == EnumHDF5ReadWrite.Write)
                    {
                        taskRef = client.CreateWriteHDF5(parentTask, CreateTaskName(taskItem.Name), taskItem.RuleType, taskItem.ArrayName, taskItem.HDF5Group, taskItem.HDF5Table, taskItem.Replace, taskItem.KeyColumnIndex, taskItem.KeyValue, taskItem.RowIndexStart, taskItem.CountRows, taskItem.UserObject, _debugCondition);
                    }
                    if (taskRef != null)
                    {
                        taskRef.ParentTaskReference = parentTask;
                    }
                    else
                    {
                        FatalError("Error generating Read or Write to HDF5 Task: " + taskItem.Name);
                    }
                    mvItem.TaskRef = taskRef;
                }
                else if (taskItem.TaskType.EnumTaskType == EnumTaskTypes.UserTask)
                {
                    // The client collects parameters between calls, so they are cleared and
                    // refilled from this item's property entries before each user task is created.
                    client.ClearTaskParameters();
                    foreach (TaskPropertyEntry entry in taskItem.PropertyEntries)
                    {
                        client.AddTaskParameter(entry.Name, entry.Value);
                    }
                    if (taskItem.UserTaskType == null)
                    {
                        AddMessage("Warning: User Task type not set !");
                        FatalError("Error CreateTask: User Task, UserTaskType parameter not set! Task: " + taskItem.Name);
                    }
                    else
                    {
                        taskRef = client.CreateUserTask(parentTask, CreateTaskName(taskItem.Name), taskItem.UserTaskType, taskItem.UserObject, _debugCondition);
                    }
                    if (taskRef != null)
                    {
                        taskRef.ParentTaskReference = parentTask;
                    }
                    else
                    {
                        FatalError("Error generating User Task: " + taskItem.Name + ". Maybe missing ref. to " + taskItem.UserTaskType);
                    }
                    mvItem.TaskRef = taskRef;
                }
                else if (taskItem.ItemType == EnumItemTypes.End)
                {
                    // End items create nothing on the client; the placeholder gives them a
                    // TaskRef, so they count as built and keep their parent for navigation.
                    mvItem.TaskRef = new TaskReference() { ParentTaskReference = parentTask };
                }
            }
            else
            {
                // Items that are not TaskItems produce no task and report false to
                // CreateTaskAndSetBreakPoints.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the message to the console, then throws, so code after a FatalError call never
        /// runs.
        /// </summary>
        public void FatalError(string errorString)
        {
            Console.WriteLine(errorString);
            throw new Exception(errorString);
        }

        /// <summary>
        /// Work runs on the thread pool and the returned value is always 0; callers learn the
        /// outcome through the SaveCompleted, SaveResult and ErrorMessage fields of saveEntry.
        /// </summary>
        public System.Threading.Tasks.Task<int> SaveModelToFile(string directory, string saveFileName, SaveTaskEntry saveEntry)
        {
            return System.Threading.Tasks.Task.Run<int>(() =>
            {
                try
                {
                    // Session script files are written before the diagram, and an exception from
                    // any of them skips the XML save.
                    foreach (TaskSession session in TaskSessions)
                    {
                        session.WriteScriptFile(directory);
                    }
                    SaveXMLFile(saveFileName, saveEntry);
                }
                catch (Exception err)
                {
                    // Errors thrown outside SaveXMLFile's own try are reported through saveEntry,
                    // so the task itself does not fault.
                    saveEntry.SaveCompleted = true;
                    saveEntry.SaveResult = false;
                    saveEntry.ErrorMessage = err.Message;
                }
                return 0;
            });
        }
        /// <summary>
        /// Write taskDiagram file to disk - thread safe. Can be aborted at any time.
        /// </summary>
        private void SaveXMLFile(string saveFileName, SaveTaskEntry saveEntry)
        {
            // Reset at the start so a caller reading saveEntry does not see the outcome of an
            // earlier save.
            saveEntry.TaskModelChanged = false;
            saveEntry.ErrorMessage = "";
            // Example: "Hull" and "Hull." both become "Hull.taskDiagram"; a name that already has
            // an extension is kept as is.
            if (string.IsNullOrEmpty(Path.GetExtension(saveFileName)))
            {
                if (!saveFileName.EndsWith("."))
                {
                    saveFileName += ".";
                }
                saveFileName += FileExtension;
            }
            // The file stores the baseline as RootModelView; the original view returned here must
            // be handed to UnResolveRevision on every exit path.
            ModelView modelView = ResolveRevision();

            // The namespace prefix added below is the one used for the serialized document.
            XmlSerializer ser = new XmlSerializer(typeof(TaskDiagramModel));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("taskdiagram", "www.taskdiagram.example");

            StreamWriter sw = null;
            saveEntry.SaveResult = true;
            // When the serialized content matches the file, nothing is written and
            // TaskModelChanged stays false, though the save still counts as successful.
            if (!FileHasChanged(saveFileName, ser, ns))
            {
                saveEntry.SaveCompleted = true;
                UnResolveRevision(modelView);
                return;
            }
            saveEntry.TaskModelChanged = true;
            try
            {
                // Creating the writer truncates an existing file before serialization starts.
                sw = new StreamWriter(saveFileName);
                ser.Serialize(sw, this, ns);
            }
            catch (Exception saveError)
            {
                saveEntry.SaveResult = false;
                saveEntry.ErrorMessage = saveError.Message;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                // Restoring in finally means the revision list and root view are put back even
                // when serialization throws.
                UnResolveRevision(modelView);
            }
            saveEntry.SaveCompleted = true;
        }

        /// <summary>
        /// add a new taskSession to the diagram
        /// </summary>
        public void AddTaskSession(string directory, TaskSession session)
        {
            // The session gets its script file in the directory before it joins the list, so
            // SaveModelToFile can write it later.
            session.NewScriptFile(directory);
            TaskSessions.Add(session);
        }
        /// <summary>
        /// check changes to file content to avoid unecessary checkin
        /// </summary>
        private bool FileHasChanged(string saveFileName, XmlSerializer ser, XmlSerializerNamespaces ns)
        {
            // compares the serialized model with the existing file, ignoring carriage returns

            try
            {
                //first save the model as temp file
                string tmpFile = System.IO.Path.GetTempFileName();
                // The model is serialized to a temporary file with the same serializer and
                // namespaces as the real save, so both byte streams are comparable.
                StreamWriter sw = new StreamWriter(tmpFile);
                ser.Serialize(sw, this, ns);
                sw.Close();

                FileStream fs = new FileStream(tmpFile, FileMode.Open, FileAccess.Read);
                using (fs)
                {
                    // A missing target file throws here, and the catch at the end then reports a
                    // change, so a first save always writes.
                    FileStream fsTmp = new FileStream(saveFileName, FileMode.Open, FileAccess.Read);

                    using (fsTmp)
                    {
                        // The buffers are sized to the full lengths; after CR bytes are removed,
                        // only the first indexTmp or indexOriginal bytes are used.
                        byte[] bytesTmpRead = new byte[fs.Length];
                        byte[] bytesTmpOriginal = new byte[fsTmp.Length];

                        byte[] bytesRead = new byte[fs.Length];
                        byte[] bytesOriginal = new byte[fsTmp.Length];


                        fs.Read(bytesRead, 0, (int)fs.Length);
                        fsTmp.Read(bytesOriginal, 0, (int)fsTmp.Length);

                        long indexTmp = 0;
                        long indexOriginal = 0;

                        // Byte 13 (carriage return) is dropped from both copies, so "a\r\nb" and
                        // "a\nb" compare equal.
                        for (int i = 0; i < fs.Length; i++)
                        {
                            if (bytesRead[i] != 13)
                            {// CR
                                bytesTmpRead[indexTmp] = bytesRead[i];
                                indexTmp++;
                            }
                        }

                        for (int i = 0; i < fsTmp.Length; i++)
                        {
                            if (bytesOriginal[i] != 13)
                            {// CR
                                bytesTmpOriginal[indexOriginal] = bytesOriginal[i];
                                indexOriginal++;
                            }
                        }
                        // Different lengths after filtering mean different content, with no byte
                        // comparison needed.
                        if (indexOriginal != indexTmp)
                        {
                            File.Delete(tmpFile);
                            return true;
                        }

                        for (int i = 0; i < indexTmp; i++)
                        {
                            if (bytesTmpRead[i] != bytesTmpOriginal[i])
                            {
                                File.Delete(tmpFile);
                                return true;
                            }
                        }
                    }
                }
                File.Delete(tmpFile);
                return false;
            }
            catch { }
            // Any failure while comparing counts as a change, so the file is written rather than
            // skipped.
            return true;
        }
        /// <summary>
        /// resolve revision will replace the Current view with the baseline view
        /// </summary>
        private ModelView ResolveRevision()
        {
            // A clone of the current root view is kept so UnResolveRevision can put it back after
            // the baseline is swapped in.
            ModelView origView = (ModelView)RootModelView.Clone();
            if (RevisionModels != null)
            {
                var baseline = RevisionModels.FirstOrDefault(r => r.RevisionId == this.BaselineRevisionId);
                if (baseline != null)
                {
                    RootModelView = baseline.RevisionRootModelView;
                    // Removes the first list entry, where AddBaselineToCollection places the
                    // baseline, so the baseline is written as the root view and not also in the
                    // revision list.
                    RevisionModels.RemoveAt(0);
                }
            }
            return origView;
        }
        /// <summary>
        /// add the baseline to the collection again and restore the Current view
        /// </summary>
        private void UnResolveRevision(ModelView modelView)
        {
            // Re-inserts a baseline entry at index 0, built from the root view, which at this
            // point still holds the baseline.
            AddBaselineToCollection();
            // The saved view is restored only when the current revision id is present in the list;
            // otherwise the baseline stays as the root view.
            if (RevisionModels.FirstOrDefault(r => r.RevisionId == this.CurrentRevisionId) != null)
            {
                RootModelView = modelView;
            }
        }
        public void CreateNewRevision()
        {
            // The new id is the list count: with two revisions the new one gets id 2 and the
            // description "New Revision2". Its empty root view becomes the current one.
            int id = this.RevisionModels.Count;
            RootModelView = new ModelView(this, ModelView.EnumModelViewSize.M);
            RevisionModels.Add(new RevisionModelView() { RevisionDescription = "New Revision" + id.ToString(), RevisionId = id, RevisionRootModelView = RootModelView });
            CurrentRevisionId = id;
            CurrentRevisionDescription = "New Revision" + id.ToString();
        }
        public void InitializeRevision()
        {
            // The baseline is added as entry 0 first, so it also receives its own model below.
            AddBaselineToCollection(); // create the model for the baseline as well.
            foreach (var item in RevisionModels)
            {
                // Each revision view gets a member-wise copy of this model, which shares this
                // model's lists and views, with its own current revision id and description set.
                item.RevisionRootModelView.Model = (TaskDiagramModel)this.Clone();
                item.RevisionRootModelView.Model.CurrentRevisionId = item.RevisionId;
                item.RevisionRootModelView.Model.CurrentRevisionDescription = item.RevisionDescription;
            }
        }

        /// <summary>
        /// add the base Line to the Collection of revisions
        /// </summary>
        private void AddBaselineToCollection()
        {
            // The collection may be null after deserialization or an explicit set, so it is
            // created when missing.
            if (RevisionModels == null)
            {
                RevisionModels = new List<RevisionModelView>();
            }
            // Stores a clone of the current root view, so later edits to the root view do not
            // reach the stored baseline.
            RevisionModels.Insert(0, new RevisionModelView() { RevisionDescription = this.BaselineRevisionDescription, RevisionId = this.BaselineRevisionId, RevisionRootModelView = (ModelView)RootModelView.Clone() });
        }
        public void ReloadRevision(int revisionId)
        {
            // An unknown revision id leaves the model unchanged.
            var item = RevisionModels.FirstOrDefault(r => r.RevisionId == revisionId);
            if (item != null)
            {
                CurrentRevisionId = item.RevisionId;
                CurrentRevisionDescription = item.RevisionDescription;
                RootModelView = item.RevisionRootModelView;
                // The stored view's back-reference is pointed at this model before its relations
                // are rebuilt, since InitializeRevision gave each view a copied model.
                RootModelView.Model = this;
                RootModelView.UpdateRelations();
                IsDirty();
            }
        }

        public void UpdateRevisions(TaskModelManager manager, RevisionManager revManager, string dir)
        {
            // Each revision view re-points its links through the task model and revision managers
            // for the given directory, then rebuilds its relations.
            foreach (var item in RevisionModels)
            {
                //update links to point to the revision and update the relations
                item.RevisionRootModelView.UpdateLinks(manager, revManager, dir);
                item.RevisionRootModelView.UpdateRelations();
            }
        }
        public RevisionModelView GetRevision(int revisionId)
        {
            // Returns the first revision with the given id, or null.
            return this.RevisionModels.FirstOrDefault(r => r.RevisionId == revisionId);
        }

        public object Clone()
        {
            // A member-wise copy: the clone shares the same sessions, collections, root view and
            // revision list as the original.
            return this.MemberwiseClone();
        }
        #endregion
    }
}
