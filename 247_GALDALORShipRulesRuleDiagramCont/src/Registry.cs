/*
 * Keeps one shared set of rule-editor managers and the operations that load, look up, save,
 * validate, report and export rulebases, tables, interfaces and task diagrams. The rulebase,
 * interface and table lookups by file name resolve the name against the current project directory
 * and match already loaded items, ignoring case, before reading from disk. Asynchronous rulebase
 * loads share one BackgroundWorker: requests made while it is busy wait in a first-in, first-out
 * queue, and each successful load raises RulesLoaded. SaveAllChanges checks every manager for
 * dirty items and saves them in a fixed order. It then writes per-project local data and rebuilds
 * the auto-completion dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.ShipRules.RuleDiagram.Model;
using GALDALOR.ShipRules.Common.Model.Revisions;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Application-wide registry reached through GetInstance. The constructor is public, so other
    /// instances with their own managers can also be created. NewInstance swaps the shared instance
    /// for a new one.
    /// </summary>
    public class Registry
    {
        /// <summary>
        /// Guards creation and replacement of the shared instance, so concurrent first calls to
        /// GetInstance create only one Registry.
        /// </summary>
        private static readonly Object PadLock = new Object();
        /// <summary>
        /// Instance returned by GetInstance; null until the first GetInstance or NewInstance call.
        /// </summary>
        private static Registry _uniqueInstance;

        #region EventHandling
        public delegate void RuleTableChangedEventHandler();
        /// <summary>
        /// Raised only through OnRuleTableChanged; handlers receive no arguments describing the
        /// change.
        /// </summary>
        public event RuleTableChangedEventHandler RuleTableUpdated;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void OnRuleTableChanged()
        {
            if (RuleTableUpdated != null)
            {
                RuleTableUpdated();
            }
        }

        public delegate void RulesLoadedEventHandler(RulesLoadedEventArgs args);
        /// <summary>
        /// Raised once per completed load, both for rulebases loaded by the worker and for queued
        /// requests already found in the cache. It carries the action type, the rulebase and the
        /// tree node given with the request.
        /// </summary>
        public event RulesLoadedEventHandler RulesLoaded;
        public void OnRulesLoaded(RulesLoadedEventArgs args)
        {
            if (RulesLoaded != null)
            {
                RulesLoaded(args);
            }
        }



        #endregion

        #region RuleLoadQueue Class
        /// <summary>
        /// Rule load items are queued by the background worker to allow for one background search at a time.
        /// </summary>
        private class RuleLoadQueueItem
        {
            /// <summary>
            /// Name as given by the caller; it is resolved against the project directory only when
            /// the worker runs or the cache is searched.
            /// </summary>
            public readonly string Filename;
            public readonly RulesLoadedActionType ActionType;
            /// <summary>
            /// Tree node passed back unchanged in RulesLoadedEventArgs; null when the two-argument
            /// GetRulebaseFromFilenameStart overload is used.
            /// </summary>
            public readonly System.Windows.Controls.TreeViewItem ExpandedTreeNode;
            public Rulebase RulebaseSearchResult; //Will be set on completion
            //
            public RuleLoadQueueItem(string filename, RulesLoadedActionType actionType, System.Windows.Controls.TreeViewItem expandedTreeNode)
            {
                Filename = filename;
                ActionType = actionType;
                ExpandedTreeNode = expandedTreeNode;
                RulebaseSearchResult = null;   
            }
        }


        #endregion

        #region Private Fields

        /// <summary>
        /// Taken from the rule engine in the constructor and readonly, so replacing RuleEngine
        /// later leaves rulebase loading, lookup and saving on the first engine's manager.
        /// </summary>
        private readonly RulebaseManager _rulebaseManager;
        private RuleEngine _ruleEngine;
        private readonly RuleProjectManager _ruleProjectManager;
        private Rulebase _currentRulebase;
        private bool _currentRulebaseIsDirty;
        private RuleInterfaceManager _ruleInterfaceManager;
        private RuleTableManager _ruleTableManager;
        private readonly TaskModelManager _taskModelManager;
        
        private UserDataManager _userLocalData;
        private readonly RevisionManager _revisionManager;
        private System.ComponentModel.BindingList<Rule> _currentRulebaseRules;
        private System.ComponentModel.BindingList<Vardec> _currentRulebaseVardecs;

        private System.Windows.Controls.Primitives.StatusBar _statusStrip;
        private readonly System.ComponentModel.BackgroundWorker _backgroundWorker;
        /// <summary>
        /// Action type reported by the next RulesLoaded. It is set when a load starts or a cached
        /// queue item is completed, and reset after every completion.
        /// </summary>
        private RulesLoadedActionType _currentActionType;
        private readonly UserSettings _us;
        /// <summary>
        /// Requests made while the worker is busy, drained in BackgroundWorkerRunWorkerCompleted in
        /// first-in, first-out order.
        /// </summary>
        private readonly Queue<RuleLoadQueueItem> _ruleLoadQueue = new Queue<RuleLoadQueueItem>();
        
        /// <summary>
        /// Created lazily by the RuntimeServices getter, which also registers it.
        /// </summary>
        private IRuleRuntimeServices _runtimeServices;
        
        #endregion


        #region Constructor/Destructor
        /// <summary>
        /// Creates every manager once. Only the constructor wires the worker's handlers, so each
        /// instance has its own worker and queue.
        /// </summary>
        public Registry()
        {
            _us = new UserSettings();
            _ruleProjectManager = new RuleProjectManager();            
            _ruleEngine = new GALDALOR.BRIX.Rules.Runtime.RuleEngine();
            _rulebaseManager = _ruleEngine.RulebaseManager;
            
            _ruleInterfaceManager = new RuleInterfaceManager();
            _ruleTableManager = new RuleTableManager();
            _taskModelManager = new TaskModelManager();
            _revisionManager = new RevisionManager();
            // Task models and this registry share one RevisionManager instance, the one
            // SaveAllChanges and report generation hand on.
            _taskModelManager.RevisionManager = _revisionManager;
            _userLocalData = new UserDataManager();
           
            _backgroundWorker = new System.ComponentModel.BackgroundWorker();
            _backgroundWorker.DoWork += BackgroundWorkerDoWork;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
        }

        /// <summary>
        /// Public method that allows singleton retrieval
        /// Lazy initialization, initialized on first access.
        /// </summary>
        public static Registry GetInstance()
        {
            lock (PadLock)
            {
                // The null-coalescing assignment creates the instance only when none exists; later
                // calls return the same object until NewInstance replaces it.
                return _uniqueInstance ?? (_uniqueInstance = new Registry());
            }
        }

        /// <summary>
        /// Public method that allows creation of a new singleton
        /// </summary>
        public static Registry NewInstance()
        {
            lock (PadLock)
            {
                // Code still holding the previous instance keeps using it and its managers. Event
                // handlers are not carried over, since the new instance starts with none.
                _uniqueInstance = null;
                return _uniqueInstance = new Registry();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reloads a rulebase file from disk even if it is already loaded, and makes it the current
        /// rulebase.
        /// </summary>
        public void LoadRuleBase(string path)
        {
            //Remove old stored rulebases with same path
            ArrayList rbToRemove = new ArrayList();
            // Matching is by file name, ignoring case, so a path differing only in case also
            // replaces the loaded copy. Matches are collected first and removed in a second loop,
            // so the collection is not changed while it is being enumerated.
            foreach(KeyValuePair<string,Rulebase> i in _rulebaseManager.Rulebases)
            {
                if(System.String.Compare(i.Value.Filename,path,System.StringComparison.OrdinalIgnoreCase)==0)
                {
                    rbToRemove.Add(i);
                }
            }
            foreach(KeyValuePair<string,Rulebase> i in rbToRemove)
            {
                _rulebaseManager.Rulebases.Remove(i);
            }

            // The path is used as given, not resolved against the project directory as in the
            // Get...FromFilename methods.
            _currentRulebase = _rulebaseManager.LoadRulebaseFromFile(path);
            UpdateRulebaseRules();
        }

        /// <summary>
        /// Selects the current rulebase
        /// </summary>
        /// <param name="id">Id of the rulebase</param>
        public void SelectRulebase(string id)
        {
            // An unknown id leaves the current rulebase unchanged without any error.
            if (_rulebaseManager.Rulebases.Count > 0 && _rulebaseManager.Rulebases.ContainsKey(id))
            {
                _currentRulebase = _rulebaseManager.Rulebases[id];
                UpdateRulebaseRules();
            }
        }


        /// <summary>
        /// Returns the recent projects whose files still exist, in stored order; missing entries
        /// are only filtered out, not removed from settings. With no stored list the result is an
        /// empty array.
        /// </summary>
        public string[] GetMRUProjects()
        {
            ArrayList existing = new ArrayList();
            if (_us.MRUProjects != null)
            {
                foreach (string path in _us.MRUProjects)
                {
                    if (System.IO.File.Exists(path))
                    {
                        existing.Add(path);
                    }
                }
            }
            
            return (string[])existing.ToArray(typeof(string));
        }

        public void UpdateMRUProjects(string path)
        {
            // The new path goes first, followed by the older entries in order, with any
            // case-insensitive match of the path dropped. Example: stored [b.proj, A.proj] updated
            // with a.proj gives [a.proj, b.proj]. The list has no length limit.
            ArrayList newList = new ArrayList {path};

            if (_us.MRUProjects != null)
            {
                foreach (string filename in _us.MRUProjects)
                {
                    if (String.Compare(path, filename, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        newList.Add(filename);
                    }
                }
            }

            _us.MRUProjects = (string[]) newList.ToArray(typeof(string));

            _us.Save();
        }

        /// <summary>
        /// Never returns null: with no stored strings the result is an empty array.
        /// </summary>
        public string[] GetStoredSearchStrings()
        {
            return _us.SearchStrings ?? (new string[] { });
        }

        /// <summary>
        /// Keeps search strings most recent first. Below ten entries, the string is moved to the
        /// front or added there. At ten or more, a string already present is moved to the front;
        /// otherwise the last entry is dropped before inserting, so a full list keeps its size.
        /// Matching is case-sensitive.
        /// </summary>
        public void UpdateStoredSearchStrings(string searchString)
        {
            ArrayList newList = new ArrayList();

            if (_us.SearchStrings != null)
            {
                newList.AddRange(_us.SearchStrings);
            }

            if (newList.Count < 10)
            {
                if (newList.Contains(searchString))
                {
                    newList.Remove(searchString);
                }

                newList.Insert(0, searchString);
            }
            else
            {
                // Example: ten entries a to j plus k gives k, a to i; ten entries a to j plus c
                // gives c, a, b, d to j.
                if (newList.Contains(searchString))
                {
                    newList.Remove(searchString);
                }
                else
                {
                    newList.RemoveAt(newList.Count-1);
                }

                newList.Insert(0, searchString);
            }

            _us.SearchStrings = (string[])newList.ToArray(typeof(string));
            _us.Save();
        }

        /// <summary>
        /// Returns true when every rulebase path in the current project, resolved against the
        /// project directory, matches the file name of some loaded rulebase, ignoring case. A
        /// project with no rulebase paths yields true. The check stops at the first missing path.
        /// </summary>
        public bool AllRulebasesLoaded()
        {
            foreach (string rulebasePath in _ruleProjectManager.CurrentProject.GetRulebasePaths())
            {
                bool exists = false;
                foreach (Rulebase rulebase in _rulebaseManager.Rulebases.Values)
                {
                    if(string.Compare(rulebase.Filename, RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, rulebasePath), StringComparison.OrdinalIgnoreCase)==0)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads only the project rulebases that AllRulebasesLoaded would report missing, using the
        /// same matching, so loaded ones are not reread. A load that throws ends the loop and
        /// passes the exception to the caller.
        /// </summary>
        public void LoadAllRulebases()
        {
            foreach (string rulebasePath in _ruleProjectManager.CurrentProject.GetRulebasePaths())
            {
                bool exists = false;
                foreach (Rulebase rulebase in _rulebaseManager.Rulebases.Values)
                {
                    if(string.Compare(rulebase.Filename, RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, rulebasePath), StringComparison.OrdinalIgnoreCase)==0)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    _rulebaseManager.LoadRulebaseFromFile(RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, rulebasePath));
                }
            }
        }

        /// <summary>
        /// Finds or loads every project rulebase, then every table, then every interface, using the
        /// cached lookups so items already loaded are not read again.
        /// </summary>
        public void LoadAllRulebasesTablesAndInterfaces()
        {
            var rulebasePaths = RuleProjectManager.CurrentProject.GetRulebasePaths();
            // Sorting each path list with the invariant culture gives a load order that depends
            // neither on the order stored in the project nor on the user's culture.
            Array.Sort(rulebasePaths, StringComparer.InvariantCulture);
            foreach (var rulebasePath in rulebasePaths)
            {
                // Return values are ignored; a failed rulebase or interface load shows a message
                // box and the loop goes on with the next path.
                GetRulebaseFromFilename(rulebasePath);
            }

            var tablePaths = RuleProjectManager.CurrentProject.GetTablePaths();
            Array.Sort(tablePaths, StringComparer.InvariantCulture);
            foreach (var tablePath in tablePaths)
            {
                // Table failures are only logged, so broken tables produce no dialogs here.
                GetTableFromFilename(tablePath);
            }

            var interfacePaths = RuleProjectManager.CurrentProject.GetInterfacePaths();
            Array.Sort(interfacePaths, StringComparer.InvariantCulture);
            foreach (var interfacePath in interfacePaths)
            {
                GetInterfaceFromFilename(interfacePath);
            }
        }

        public void ShowStatusProgress(string msg)
        {
        }

        public void ShowStatusText(string msg)
        {
        }

        public void HideStatusProgress()
        {
        }

        public void HideStatusText()
        {
        }

        /// <summary>
        /// Returns the first loaded rulebase whose file name matches the name resolved against the
        /// project directory, ignoring case, or null; it never reads from disk. It needs a current
        /// project, since its directory is read for each comparison.
        /// </summary>
        public Rulebase GetRulebaseFromCache(string filename)
        {
            Rulebase rulebaseToLoad = null;

            foreach (Rulebase rb in RulebaseManager.Rulebases.Values)
            {
                if (string.Compare(rb.Filename, RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory, filename), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    rulebaseToLoad = rb;
                    break;
                }
            }

            return rulebaseToLoad;
        }

        /// <summary>
        /// Any exception from the manager is shown in a message box and the method returns null.
        /// </summary>
        public TaskDiagramModel GetTaskModelFromFilename(string filename)
        {
            TaskDiagramModel model = null;
            string errorMsg = "";

            try
            {
                model = TaskModelManager.GetTaskModelFromFilename(RuleProjectManager.CurrentProject.ProjectDirectory, filename, ref errorMsg);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("An error occured while loading rulebase: \n" + GALDALOR.Common.Message.GetAllMessages(ex, "\n"),
                    "Load Rulebase Failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

            return model;
        }

        /// <summary>
        /// Returns the matching loaded rulebase, reading the file synchronously only when none
        /// matches. A failed read shows a message box and returns null.
        /// </summary>
        public Rulebase GetRulebaseFromFilename(string filename)
        {
            Rulebase rulebaseToLoad = GetRulebaseFromCache(filename);

            if (rulebaseToLoad == null)
            {
                try
                {
                    rulebaseToLoad = RulebaseManager.LoadRulebaseFromFile(RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory, filename));
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("An error occured while loading rulebase: \n" + GALDALOR.Common.Message.GetAllMessages(ex, "\n"), "Load Rulebase Failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }

            return rulebaseToLoad;
        }

        /// <summary>
        /// Starts an asynchronous load with no tree node attached to the result.
        /// </summary>
        public void GetRulebaseFromFilenameStart(string filename, RulesLoadedActionType actionType)
        {
            GetRulebaseFromFilenameStart(filename, actionType, null);
        }

        /// <summary>
        /// Nothing is returned; the result arrives later through RulesLoaded.
        /// </summary>
        public void GetRulebaseFromFilenameStart(string filename, RulesLoadedActionType actionType, System.Windows.Controls.TreeViewItem expandedNode)
        {
            // Only one load runs at a time. A request made while busy is queued with its own
            // action type and tree node, and is started or served from the cache in
            // BackgroundWorkerRunWorkerCompleted. The cache is not consulted here, so the worker
            // calls LoadRulebaseFromFile even for a name already loaded.
            if (_backgroundWorker.IsBusy)
            {
                //Create a Queue of background actions
                _ruleLoadQueue.Enqueue(new RuleLoadQueueItem(filename, actionType, expandedNode));
            }
            else
            {
                // The action type is recorded before starting, so the completion handler reports
                // it with this load's result.
                _currentActionType = actionType;
                ShowStatusProgress("Loading rulebase...");
                //
                _backgroundWorker.RunWorkerAsync(new RuleLoadQueueItem(filename, actionType, expandedNode));
            }


        }

        /// <summary>
        /// A null item means the worker's load threw and set no result. It raises no event but
        /// still resets the action type and hides progress.
        /// </summary>
        private void GetRulebaseFromFilenameComplete(RuleLoadQueueItem resultItem)
        {
            if(resultItem != null)
                OnRulesLoaded(new RulesLoadedEventArgs(_currentActionType, resultItem.RulebaseSearchResult, resultItem.ExpandedTreeNode));

            _currentActionType = RulesLoadedActionType.TreeViewExpand; //Reset to a safe value
            HideStatusProgress();
        } 

        /// <summary>
        /// This runs on the thread that started the worker. Queued items loaded meanwhile are
        /// completed at once; the first one still to load starts the next load, so loads run one at
        /// a time in first-in, first-out order.
        /// </summary>
        private void BackgroundWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            //We search again to pick up rulebases that have been loaded due to Dependency search since this search started
            RuleLoadQueueItem resultItem = e.Result as RuleLoadQueueItem;
            // The finished load is reported first, so its event comes before any queued request is
            // handled.
            GetRulebaseFromFilenameComplete(resultItem);

            //Process next item in queue if we have one
            while (_ruleLoadQueue.Count > 0)
            {
                // Each queued name is looked up in the cache first, since the load just finished
                // may have loaded it too. Cached items are reported at once with their own action
                // type. The first uncached item starts a new worker run, and the loop stops with
                // later items still queued. Example: queue [A cached, B not, C] reports A, starts
                // B and keeps C queued.
                RuleLoadQueueItem deQueueItem = _ruleLoadQueue.Dequeue();
                deQueueItem.RulebaseSearchResult = GetRulebaseFromCache(deQueueItem.Filename);

                if (deQueueItem.RulebaseSearchResult != null)
                {
                    //We already have the prefetched
                    _currentActionType = deQueueItem.ActionType;
                    GetRulebaseFromFilenameComplete(deQueueItem);
                }
                else
                {
                    // BackgroundWorker clears IsBusy before raising RunWorkerCompleted, so this
                    // call starts the worker instead of putting the item back in the queue.
                    GetRulebaseFromFilenameStart(deQueueItem.Filename, deQueueItem.ActionType, deQueueItem.ExpandedTreeNode);
                    break;
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It resolves the queued name against the project directory,
        /// loads it, and hands the same item back as the result with RulebaseSearchResult filled
        /// in.
        /// </summary>
        private void BackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                RuleLoadQueueItem queueItem = (RuleLoadQueueItem)e.Argument;
                string path = RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory,
                                                              queueItem.Filename);
                queueItem.RulebaseSearchResult = RulebaseManager.LoadRulebaseFromFile(path);
                e.Result = queueItem;
            }
            catch (Exception ex)
            {
                // On failure e.Result stays null, so the completion handler raises no RulesLoaded
                // for this request.
                System.Windows.MessageBox.Show("An error occured while loading rulebase:\n " + GALDALOR.Common.Message.GetAllMessages(ex, "\n") , "Load Rulebase Failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the loaded interface whose file path matches the resolved name, ignoring case,
        /// and otherwise loads it from disk. A failed load shows only the exception's own message
        /// and returns null.
        /// </summary>
        public RuleInterface GetInterfaceFromFilename(string filename)
        {
            RuleInterface interfaceToLoad = null;
            // Search Interface list first
            foreach (RuleInterface i in RuleInterfaceManager.Interfaces)
            {
                if (string.Compare(i.InterfaceFilePath, RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory, filename),
                                   StringComparison.OrdinalIgnoreCase) == 0)
                {
                    interfaceToLoad = i;
                    break;
                }
            }

            // Interface not found in list, attempt to load
            if (interfaceToLoad == null)
            {
                try
                {
                    interfaceToLoad = RuleInterfaceManager.LoadInterfaceFromFile(RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory, filename));
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("An error occured while loading interface: " + ex.Message, "Load Interface Failed",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }

            return interfaceToLoad;
        }

        /// <summary>
        /// Maps type name to interface class for every metadata class in all loaded interfaces. The
        /// first entry is added before any interface is read, so the result is never empty.
        /// Dictionary.Add throws if two metadata classes share a type name.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, RuleInterfaceClass> FindAllMetaDataClasses()
        {
            System.Collections.Generic.Dictionary<string, RuleInterfaceClass> allMetadataClasses =
                new System.Collections.Generic.Dictionary<string, RuleInterfaceClass>();
            allMetadataClasses.Add("", new RuleInterfaceClass(null, string.Empty, string.Empty));
            foreach (RuleInterface ni in RuleInterfaceManager.Interfaces)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, RuleInterfaceType> entry in ni.Types)
                {
                    if (entry.Value is RuleInterfaceClass)
                    {
                        RuleInterfaceClass asClass = entry.Value as RuleInterfaceClass;
                        if (asClass.IsMetaDataClass)
                        {
                            allMetadataClasses.Add(asClass.TypeName, asClass);
                        }
                    }
                }
            }
            return allMetadataClasses;
        }

        /// <summary>
        /// Returns the loaded table whose path matches the resolved name, ignoring case, and
        /// otherwise loads it from disk. Unlike the rulebase and interface lookups, a failure is
        /// written to the log and null is returned without a dialog.
        /// </summary>
        public Table GetTableFromFilename(string filename)
        {
            Table tableToLoad = null;

            // Search Table list first
            foreach (Table table in RuleTableManager.Tables.Values)
            {
                if (string.Compare(table.Path, RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory, filename), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    tableToLoad = table;
                    break;
                }
            }

            // Table not found in list, attempt to load
            if (tableToLoad == null)
            {
                try
                {
                    tableToLoad = RuleTableManager.LoadTableFromFile(RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory, filename));
                }
                catch (Exception ex)
                {
                    tableToLoad = null;
                    LogUtility.Error("Could not load table: " + ex.Message);
                }
            }

            return tableToLoad;
        }

        /// <summary>
        /// Saves every dirty project item and returns true only when something was dirty, the user
        /// agreed and every save succeeded. dialogResult tells callers why it returned false:
        /// Cancel when the user cancelled or a save failed, No when the user declined, and Yes when
        /// nothing was dirty or no project is open.
        /// </summary>
        public bool SaveAllChanges(bool getUserConfirmation, out System.Windows.MessageBoxResult dialogResult, bool canCancel = true)
        {
            var saveCompleted = false;

            //show warning if the user has open rule edit or script windows
            if (EditScript.WindowCount > 0)
            {
                // Open edit windows are warned about first. OK continues and the answer is
                // overwritten below; Cancel returns false at once with dialogResult Cancel, before
                // anything is saved.
                switch(dialogResult = System.Windows.MessageBox.Show(EditScript.WindowCount == 1 ? "You have one Rule Edit or Script Edit window open.\n Changes made in this window will not be saved!" : "You have " + EditScript.WindowCount + " Rule Edit or Script Edit windows open.\n Changes made in these windows will not be saved!", @"Save Changes", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning))
                {
                    case System.Windows.MessageBoxResult.Cancel: //user has selected not to save changes in edit window
                        //stop saving process
                        return saveCompleted;
                }
            }
             
            // Yes is the default, so dirty items are saved when no confirmation prompt is shown.
            dialogResult = System.Windows.MessageBoxResult.Yes;

            // The current project is not loaded, nothing to do
            if (RuleProjectManager.CurrentProject == null)
                return false;

            // Each flag stops at the first dirty item it finds. The save steps below check
            // dirtiness again per item, so only dirty items are written.
            var dirtyProject = RuleProjectManager.CurrentProject.IsDirty;

            var dirtyRulebases = false;
            foreach (Rulebase rb in RulebaseManager.Rulebases.Values)
            {
                if (rb.IsDirty)
                {
                    dirtyRulebases = true;
                    break;
                }
            }

            var dirtyInterfaces = false;
            foreach (RuleInterface ri in RuleInterfaceManager.Interfaces)
            {
                if (ri.IsDirty)
                {
                    dirtyInterfaces = true;
                    break;
                }
            }

            var dirtyTables = false;
            foreach (Table table in RuleTableManager.Tables.Values)
            {
                if (table.IsDirty())
                {
                    dirtyTables = true;
                    break;
                }
            }

            var dirtyTaskFiles = false;
            foreach (TaskDiagramModel diagramModel in TaskModelManager.DiagramModels)
            {
                if (diagramModel.IsDirty())
                {
                    dirtyTaskFiles = true;
                    break;
                }
            }

            // When nothing is dirty, no prompt is shown and nothing is saved, but local data is
            // still written, the dictionary is rebuilt and the method returns false.
            if (dirtyProject || dirtyRulebases || dirtyInterfaces || dirtyTables || dirtyTaskFiles)
            {
                // Protect whether we show user a message box
                if (getUserConfirmation)
                {
                    // canCancel only decides whether Cancel is offered; any answer other than Yes
                    // skips all saving below.
                    dialogResult = System.Windows.MessageBox.Show("Do you want to save changes?", "Save Changes",
                        canCancel ? System.Windows.MessageBoxButton.YesNoCancel : System.Windows.MessageBoxButton.YesNo,
                        System.Windows.MessageBoxImage.Warning);
                }

                // Save if user accepts
                if (dialogResult == System.Windows.MessageBoxResult.Yes)
                {
                    bool saveResult = true;
                    String resultStr = String.Empty;

                    // One SaveTaskEntry per diagram is created up front, index for index, so the
                    // wait and result loops below can check every entry, including those of clean
                    // diagrams.
                    int taskCount = TaskModelManager.DiagramModels.Count;
                    SaveTaskEntry[] results = new SaveTaskEntry[taskCount];

                    for (int i = 0; i < results.Length; i++)
                    {
                        results[i] = new SaveTaskEntry();
                    }

                    for (int i = 0; i < taskCount; i++)
                    {
                        TaskDiagramModel diagram = TaskModelManager.DiagramModels[i];
                        SaveTaskEntry currentEntry = results[i];
                        if (diagram.IsDirty())
                        {
                            try
                            {
                                string fn = RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory, diagram.FilePath);
                                // The entry is passed to the diagram's save, which reports
                                // completion and success through it. An exception thrown here is
                                // added straight to the error text.
                                diagram.SaveModelToFile(RuleProjectManager.CurrentProject.ProjectDirectory, fn, currentEntry);
                            }
                            catch (Exception ex)
                            {
                                saveResult = false;
                                resultStr = resultStr + ex.Message + System.Environment.NewLine;
                            }
                        }
                    }

                    // Blocks the calling thread until every entry reports SaveCompleted, checking
                    // every 100 ms. The sleep also runs on the pass that finds all done, so this
                    // step takes at least 100 ms even with no diagrams.
                    bool saveIsDone = false;
                    while (!saveIsDone)
                    {
                        saveIsDone = true;
                        for (int i = 0; i < taskCount; i++)
                        {
                            if (!results[i].SaveCompleted)
                            {
                                saveIsDone = false;
                                break;
                            }
                        }

                        System.Threading.Thread.Sleep(100);
                    }

                    // Failures reported through the entries are added to the error text; they do
                    // not stop the remaining saves.
                    for (int i = 0; i < taskCount; i++)
                    {
                        try
                        {
                            SaveTaskEntry currentEntry = results[i];
                            if (!currentEntry.SaveResult)
                            {
                                saveResult = false;
                                resultStr = resultStr + currentEntry.ErrorMessage + System.Environment.NewLine;
                            }
                        }
                        catch (Exception ex)
                        {
                            saveResult = false;
                            resultStr = resultStr + ex.Message + System.Environment.NewLine;
                        }
                    }

                    // Revision data for all loaded rulebases is saved before the rulebases
                    // themselves. A failure here shows its own message box and does not make the
                    // method return false.
                    try
                    {
                        if (RevisionManager != null)
                        {
                            RevisionManager.Save(RulebaseManager.Rulebases.Values);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show("An error occured while saving revision data: " + ex.Message, "Revision save failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }

                    // Export runs before the project, rulebases, interfaces and tables are saved,
                    // and it first loads any project rulebase not yet loaded. Its errors are shown
                    // by the export itself and do not affect the result.
                    ExportRulebasesWithoutReport();

                    // Save project
                    if (dirtyProject)
                    {
                        // Project save errors are collected rather than shown, so the later steps
                        // still run.
                        try
                        {
                            RuleProjectManager.CurrentProject.SaveProject();
                        }
                        catch (Exception ex)
                        {
                            saveResult = false;
                            resultStr = resultStr + ex.Message + System.Environment.NewLine;
                        }
                    }

                    // Save rulebases
                    if (dirtyRulebases)
                    {
                        foreach (Rulebase rb in RulebaseManager.Rulebases.Values)
                        {
                            string errorMsg;
                            // IsDirty is checked first, so clean rulebases are not written. A
                            // false return adds its message to the error text; an exception from
                            // Save is not caught here and ends SaveAllChanges.
                            if (rb.IsDirty && !rb.Save(out errorMsg))
                            {
                                saveResult = false;
                                resultStr = resultStr + errorMsg + System.Environment.NewLine; ;
                            }
                        }
                    }

                    // Save interfaces
                    if (dirtyInterfaces)
                    {
                        foreach (RuleInterface ni in RuleInterfaceManager.Interfaces)
                        {
                            if (ni.IsDirty)
                            {
                                try
                                {
                                    string fn = RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory, ni.InterfaceFilePath);
                                    // Interfaces are written in the RuleInterfaceXML format to
                                    // their path resolved against the project directory.
                                    ni.Save(InterfaceFormat.RuleInterfaceXML, fn);
                                }
                                catch (Exception ex)
                                {
                                    saveResult = false;
                                    resultStr = resultStr + ex.Message + System.Environment.NewLine; ;
                                }
                            }
                        }
                    }


                    // Save tables
                    if (dirtyTables)
                    {
                        foreach (Table table in RuleTableManager.Tables.Values)
                        {
                            if (table.IsDirty())
                            {
                                try
                                {
                                    string fn = RuleProjectManager.AbsolutePath(RuleProjectManager.CurrentProject.ProjectDirectory, table.Path);
                                    string errorMsg;
                                    // Failures arrive both as a false return with a message and as
                                    // exceptions; both cases go into the error text.
                                    if (!table.SaveAsXML(fn, out errorMsg))
                                    {
                                        saveResult = false;
                                        resultStr = resultStr + errorMsg + System.Environment.NewLine;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    saveResult = false;
                                    resultStr = resultStr + ex.Message + System.Environment.NewLine; ;
                                }
                            }
                        }
                    }

                    // All collected errors are shown together in one message box, one per line.
                    // dialogResult becomes Cancel, so callers can tell a failed save from a
                    // declined one.
                    if (!saveResult)
                    {
                        System.Windows.MessageBox.Show("An error occured while saving: " + resultStr, "Save Failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        dialogResult = System.Windows.MessageBoxResult.Cancel;
                    }
                    else
                    {
                        saveCompleted = true;
                    }
                }
            }

            //Save local data
            String projectDirectory = RuleProjectManager.CurrentProject.ProjectDirectory;
            // Local data is written on every path that gets past the project check, whether or not
            // anything was saved. For a project file named Hull.proj it goes to Hull.LocalData in
            // the project directory, the same file LoadUserLocalData reads.
            String projectName =
                System.IO.Path.GetFileNameWithoutExtension(RuleProjectManager.CurrentProject.ProjectPath) +
                ".LocalData";
            String projectPath = System.IO.Path.Combine(projectDirectory, projectName);
            UserLocalData.SaveXMLFile(projectPath);

            // Rebuilt from the current tables, rules, interfaces and diagrams after every save
            // attempt.
            UpdateAutoCompleteDictionary();

            return saveCompleted;
        }

        /// <summary>
        /// Reads the project's local data file and copies breakpoint settings onto matching task
        /// items, so diagrams must already be loaded.
        /// </summary>
        public void LoadUserLocalData()
        {
            String projectDirectory = RuleProjectManager.CurrentProject.ProjectDirectory;
            String projectName = System.IO.Path.GetFileNameWithoutExtension(RuleProjectManager.CurrentProject.ProjectPath);

            String dataFile = System.IO.Path.Combine(projectDirectory, projectName + ".LocalData");

            try
            {
                // Any exception while loading or applying leaves a new UserDataManager in place;
                // breakpoint settings already copied onto items stay.
                _userLocalData = UserDataManager.LoadFromFile(dataFile);
                foreach (ItemDebugData idd in _userLocalData.DebugdataList)
                {
                    // Indexing the first diagram throws when there is debug data but no diagram is
                    // loaded, which ends the loop through the catch below.
                    TaskModelManager.DiagramModels[0].RootModelView.GetModelViewItemFromID(idd.Oid, true);

                    // Diagrams are searched in order, and only the first match that is a TaskItem
                    // receives the start and completion breakpoints with their conditions.
                    foreach(TaskDiagramModel diagram in TaskModelManager.DiagramModels)
                    {
                        if (diagram.RootModelView.GetModelViewItemFromID(idd.Oid, true) is TaskItem item)
                        {
                            item.HasBreakConditionBefore = idd.HasBreakPointStart;
                            item.BreakConditionBefore = idd.DebugConditionStart;
                            item.HasBreakConditionAfter = idd.HasBreakPointComplete;
                            item.BreakConditionAfter = idd.DebugConditionAfter;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                _userLocalData = new UserDataManager();
            }

        }

        /// <summary>
        /// Builds one XML document from the given rulebases and tables and transforms it with a
        /// built-in style sheet to HTML or WordML. It then writes the result where the user chooses
        /// and opens it. Either list may be null.
        /// </summary>
        public void GenerateReport(System.Collections.Generic.List<Rulebase> rulebases, System.Collections.Generic.List<Table> tables, bool html)
        {
            var sfd = new Microsoft.Win32.SaveFileDialog
            {
                Title = @"Save File As",
                Filter = html ? "HTML files (*.htm)|*.htm" : "XML files (*.xml)|*.xml",
                InitialDirectory = _ruleProjectManager.CurrentProject.ProjectDirectory
            };
            // ShowDialog returns a nullable bool, so comparing with true treats a cancelled or
            // closed dialog as no.
            if (sfd.ShowDialog() == true)
            {
                var doc = new System.Xml.XmlDocument();
                var rulebasesRoot = doc.CreateElement("rulebases");
                doc.AppendChild(rulebasesRoot);

                if (rulebases != null)
                {
                    foreach (var rulebase in rulebases)
                    {
                        // A deep ImportNode is needed because XmlDocument rejects nodes that
                        // belong to another document; the rulebase's own document is left
                        // unchanged.
                        var newnode = doc.ImportNode(rulebase.RulebaseXml.DocumentElement, true);
                        rulebasesRoot.AppendChild(newnode);
                    }
                }

                if (tables != null)
                {
                    foreach (var table in tables)
                    {
                        // Each table is turned into a generated rulebase and saved to a new
                        // temporary file. The generated rulebase is unloaded by id at once, as
                        // ValidateAllRulebases also does, and the saved file is then read back as
                        // XML.
                        var rulebase = RuleBaseGenerator.GenerateRulebase(table);

                        var fileName = System.IO.Path.GetTempFileName();
                        var result = rulebase.Save(fileName, out var errorMsg);
                        RulebaseManager.UnloadRulebaseById(rulebase.Id);

                        if (!result)
                        {
                            System.Windows.MessageBox.Show("An error occured while converting table to rulebase: " + errorMsg, "Generate Report", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            // The first table that fails to save ends the whole report with no
                            // report file written.
                            return;
                        }
                        
                        var tableDoc = new System.Xml.XmlDocument(); 
                        tableDoc.Load(fileName);
                        var newnode = doc.ImportNode(tableDoc.DocumentElement, true);
                        rulebasesRoot.AppendChild(newnode);
                    }
                }


                // The html flag chooses both the file filter above and the style sheet; both style
                // sheets come from the project's resources.
                var xtr = html ? new System.Xml.XmlTextReader(new System.IO.StringReader(Properties.Resources.RuleBaseDocHTML)) : new System.Xml.XmlTextReader(new System.IO.StringReader(Properties.Resources.RuleBaseDocWordML));

                var transformer = new System.Xml.Xsl.XslCompiledTransform();
                transformer.Load(xtr);

                // Output is written as UTF-16 text. On a failed transform the message is shown and
                // the report is not opened.
                var xtw = new System.Xml.XmlTextWriter(sfd.FileName, System.Text.Encoding.Unicode);

                try
                {
                    transformer.Transform(doc, xtw);
                    xtr.Close();
                    xtw.Close();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("An error occured while generating report: " + ex.Message, "Generate Report Failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                try
                {
                    // UseShellExecute lets the system open the file with the program registered
                    // for its extension; if that fails, the Win32Exception message is shown
                    // instead.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(sfd.FileName) { UseShellExecute = true });
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    System.Windows.MessageBox.Show("Could not open report: " + ex.Message, "Open Report Failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error); ;
                }
            }
        }


        /// <summary>
        /// Moves every loaded rulebase to its latest revision, loads any missing project rulebases
        /// and writes the full rule report to path. Returns false when no rulebase is loaded,
        /// generation throws or opening the report fails; otherwise true, including when openReport
        /// is false.
        /// </summary>
        public bool GenerateRulebaseReport(string path, bool openReport = true)
        {
            var helper = new ShipRules.Common.Model.RulebaseReport.RulebaseReportHelper();
            try
            {
                // This changes CurrentRevision on every loaded rulebase, and the change is not
                // undone afterwards.
                SetNewestRevision();
                LoadAllRulebases();

                if (AllRulebaseNames.Count > 0)
                    helper.GenerateReportWithAllRules(RuleProjectManager.CurrentProject.Name,
                        RuleProjectManager.CurrentProject.ProjectDirectory, path, RulebaseManager.Rulebases,
                        RevisionManager);
                else
                {
                    // With no rulebases only a console line is written and false is returned.
                    Console.WriteLine(@"There is no rulebases loaded. Rulebase report is not generated.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("An error occured while generating report: " + ex.Message, "Generate Report Failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }

            if (openReport)
            {
                try
                {
                    // Opens the report file named by the helper with its associated program.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(helper.GetReportFilePath()) { UseShellExecute = true });
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    System.Windows.MessageBox.Show("Could not open report: " + ex.Message, "Open Report Failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error); ;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads every missing project rulebase and, when at least one rulebase is loaded,
        /// serializes all of them with revision data into the project. Errors go to a message box
        /// rather than to the caller.
        /// </summary>
        public void ExportRulebasesWithoutReport()
        {
            try
            {
                LoadAllRulebases();

                if (AllRulebaseNames.Count > 0)
                    new ShipRules.Common.Model.RulebaseReport.RulebaseSerializationHelper().SerializeRules(RuleProjectManager.CurrentProject.Name, RuleProjectManager.CurrentProject.ProjectDirectory,
                        RulebaseManager.Rulebases, RevisionManager);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("An error occured while exporting rulebases: " + ex.Message, "Export Rulebases failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs the export, then writes the rule report into the exported rules directory without
        /// opening it. Example: project Hull gives Hull_Rules_Implemented.html.
        /// </summary>
        public void ExportRulebases()
        {
            ExportRulebasesWithoutReport();

            try
            {
                var path = System.IO.Path.Combine(ShipRules.Common.Model.RulebaseReport.RulebaseSerializationHelper.ExposeRulesFileDirectory(RuleProjectManager.CurrentProject.ProjectDirectory), RuleProjectManager.CurrentProject.Name + "_Rules_Implemented.html");
                // GenerateRulebaseReport catches its own errors, so the catch below only sees
                // failures while building the path. Its result is ignored, and it also moves every
                // loaded rulebase to its latest revision.
                GenerateRulebaseReport(path, false);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("An error occured while exporting rulebases: " + ex.Message, "Export Rulebases failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Called from GenerateRulebaseReport, so the report describes each rulebase at its latest
        /// revision.
        /// </summary>
        private void SetNewestRevision()
        {
            foreach (Rulebase rulebase in RulebaseManager.Rulebases.Values)
            {
                rulebase.CurrentRevision = rulebase.LatestRevision;
            }
        }

        #endregion

        #region Public Utility Methods
        /// <summary>
        /// Joins the strings with Environment.NewLine. A newline is added only once the result is
        /// non-empty, so leading empty strings vanish: ["", "a"] gives "a", while ["a", "", "b"]
        /// gives a, an empty line, then b.
        /// </summary>
        public static String StringsToMultilineString(String[] strings)
        {
            String multilineString = String.Empty;
            foreach (String s in strings)
            {
                if (multilineString.Length > 0)
                {
                    multilineString += System.Environment.NewLine;
                }
                multilineString += s;
            }

            return multilineString;
        }

        /// <summary>
        /// Splits only on Environment.NewLine and drops empty entries, so blank lines are lost:
        /// joining ["a", "", "b"] and splitting again gives ["a", "b"].
        /// </summary>
        public static String[] MultilineStringToStrings(String multilineString)
        {
            return multilineString.Split(new[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Modify the consequent portion of a rule (if both rule and table are null, do nothing)
        /// </summary>
        /// <param name="newConsequent">The new consequent</param>
        /// <param name="rule">The rule to change</param>
        /// <param name="table">(Or) The table to change</param>
        /// <param name="userCancelled">set to true when the user cancels</param>
        public void ModifyConsequent(NamedConsequent newConsequent, Rule rule, Table table, out bool userCancelled)
        {
            // userCancelled ends up true only when the user cancels the rename prompt or a later
            // variable prompt; otherwise the rule's or table's consequent is updated.
            userCancelled = false;

            // A null new consequent changes nothing and does not count as a cancel.
            if (newConsequent == null)
            {
                return;
            }

            // The rule takes precedence when both are given; the table is used only when rule is
            // null.
            var oldConsequent = rule != null ? rule.Consequent : table.NamedConsequent;
            // The rename prompt appears only when the old consequent has a non-empty name that
            // differs from the new one.
            if (oldConsequent != null && !string.IsNullOrEmpty(oldConsequent.Name) && oldConsequent.Name != newConsequent.Name)
            {
                switch (System.Windows.MessageBox.Show(string.Format("You have renamed the consequent {0}. Do you want to automatically rename all other consequents with this name ?", oldConsequent.Name), "Please choose action", System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.Yes))
                {
                    case System.Windows.MessageBoxResult.Yes:
                        if (rule != null)
                        {
                            // Yes renames through RulebaseManager for a rule, keyed by the old
                            // mangled name, or within this table for a table.
                            RulebaseManager.RenameConsequents(oldConsequent.MangledName, newConsequent.Name);
                        }
                        else if (table != null)
                        {
                            table.RenameTableConsequent(newConsequent.Name);
                        }
                        break;
                    // No replaces the consequent on this rule or table only, so others keep the
                    // old name.
                    case System.Windows.MessageBoxResult.No:
                        if (rule != null)
                        {
                            rule.RemoveAllNamedConsequents();
                            rule.AddNamedConsequent(newConsequent);
                        }
                        else if (table != null)
                        {
                            table.NamedConsequent = newConsequent;
                        }
                        break;
                    // Cancel returns before the comment, visibility or arguments are touched.
                    case System.Windows.MessageBoxResult.Cancel:
                        userCancelled = true;
                        return;

                }
            }

            // Comment and IsPublic are copied onto the consequent the rule or table holds now,
            // which after a No answer is already the new one.
            if (rule != null)
            {
                if (rule.Consequent.Comment != newConsequent.Comment)
                {
                    rule.Consequent.Comment = newConsequent.Comment;
                }

                if (rule.Consequent.IsPublic != newConsequent.IsPublic)
                {
                    rule.Consequent.IsPublic = newConsequent.IsPublic;
                }
            }
            else if (table != null)
            {
                // A table without a consequent simply takes the new one.
                if (table.NamedConsequent == null)
                {
                    table.NamedConsequent = newConsequent;
                }
                else
                {
                    if (table.NamedConsequent.Comment != newConsequent.Comment)
                    {
                        table.NamedConsequent.Comment = newConsequent.Comment;
                    }

                    if (table.NamedConsequent.IsPublic != newConsequent.IsPublic)
                    {
                        table.NamedConsequent.IsPublic = newConsequent.IsPublic;
                    }
                }
            }



            // Argument changes are found only when an old consequent exists. Vardecs match on both
            // name and type name, so a changed type counts as one removal plus one addition.
            // Example: old in-args a:int, b:string and new a:int, c:string give added [c] and
            // removed [b], which leads to a prompt to rename b to c.
            if (oldConsequent != null)
            {
                List<Vardec> addedInArgs;
                FindAddedItems(oldConsequent.InArgs, newConsequent.InArgs, out addedInArgs);
                List<Vardec> removedInArgs;
                // Calling the same helper with the lists swapped yields the removed items.
                FindAddedItems(newConsequent.InArgs, oldConsequent.InArgs, out removedInArgs);


                List<Vardec> addedOutArgs;
                FindAddedItems(oldConsequent.OutArgs, newConsequent.OutArgs, out addedOutArgs);
                List<Vardec> removedOutArgs;
                FindAddedItems(newConsequent.OutArgs, oldConsequent.OutArgs, out removedOutArgs);

                // In-arguments are handled first; a cancel there skips the out-arguments, but
                // changes already applied stay.
                HandleConsequentVariableChanges(newConsequent, rule, table, addedInArgs, removedInArgs, out userCancelled);
                if (userCancelled)
                {
                    return;
                }

                HandleConsequentVariableChanges(newConsequent, rule, table, addedOutArgs, removedOutArgs, out userCancelled);
            }
        }

        /// <summary>
        /// Applies one argument list's changes. No additions or no removals means a plain
        /// replacement, and exactly one of each with different names offers a rename of all
        /// references. Anything larger asks whether to commit without renaming.
        /// </summary>
        private static void HandleConsequentVariableChanges(NamedConsequent newConsequent, Rule rule, Table table, List<Vardec> addArgs, List<Vardec> removeArgs, out bool userCancelled)
        {
            userCancelled = false;

            // Covers pure additions, pure removals and no change at all. Example: adding c to a, b
            // gives added [c] and removed [], so the consequent is replaced.
            if (addArgs.Count == 0 || removeArgs.Count == 0) // the same process will be performed when addArgs and removeArgs has no elements
            {
                if (rule != null)
                {
                    _ReplaceRuleConsequent(rule, newConsequent);
                    return;
                }

                if (table != null)
                {
                    _ReplaceTableConsequent(table, newConsequent);
                    return;
                }
            }
            else if (addArgs.Count == 1 && removeArgs.Count == 1)
            {
                // Example: removed x and added y ask whether to rename x to y. Removed x:int and
                // added x:double have equal names, so the type change is applied by replacement
                // without asking.
                if (removeArgs[0].VarName != addArgs[0].VarName)
                {
                    if (System.Windows.MessageBox.Show(string.Format("Do you want to rename variable '{0}' to '{1}'? (All references to this variable will then be updated)", removeArgs[0].VarName, addArgs[0].VarName), "Rename Variable?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                    {
                        // On Yes only the variable is renamed through the rule or table; this call
                        // does not replace the consequent.
                        if (rule != null)
                        {
                            rule.RenameRuleVariableOrArgument(removeArgs[0].VarName, addArgs[0].VarName);
                        }
                        else if (table != null)
                        {
                            table.RenameRuleVariableOrArgument(removeArgs[0].VarName, addArgs[0].VarName);
                        }
                    }
                    else
                    {
                        if (rule != null)
                        {
                            _ReplaceRuleConsequent(rule, newConsequent);
                        }
                        else if (table != null)
                        {
                            _ReplaceTableConsequent(table, newConsequent);
                        }
                    }
                }
                else
                {
                    if (rule != null)
                    {
                        _ReplaceRuleConsequent(rule, newConsequent);
                        return;
                    }

                    if (table != null)
                    {
                        _ReplaceTableConsequent(table, newConsequent);
                        return;
                    }
                }
            }
            else
            {
                // Example: renaming two arguments gives two additions and two removals and lands
                // here, as does one addition with two removals.
                if (System.Windows.MessageBox.Show("Variable renaming is not supported if more than one variable has been modified. Do you want to commit the changes (OK) or continue editing (Cancel)?", "Commit Changes?", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.OK)
                {
                    if (rule != null)
                    {
                        _ReplaceRuleConsequent(rule, newConsequent);
                        return;
                    }

                    if (table != null)
                    {
                        _ReplaceTableConsequent(table, newConsequent);
                        return;
                    }
                }
                else
                {
                    // Cancel leaves this argument list unapplied and tells ModifyConsequent to
                    // stop.
                    userCancelled = true;
                }
            }
        }

        /// <summary>
        /// Removes the current consequent by its mangled name before adding the new one.
        /// </summary>
        private static void _ReplaceRuleConsequent(Rule rule, NamedConsequent newConsequent)
        {
            rule.RemoveNamedConsequent(rule.Consequent.MangledName);
            rule.AddNamedConsequent(newConsequent);
        }
        private static void _ReplaceTableConsequent(Table table, NamedConsequent newConsequent)
        {
            table.NamedConsequent = newConsequent;
        }

        /// <summary>
        /// Returns, in order, the items of newCollection that have no item with the same name and
        /// type name in originalCollection; repeated items in newCollection are all returned. Every
        /// pair is compared, so the cost grows with the product of the two sizes.
        /// </summary>
        private static void FindAddedItems(List<Vardec> originalCollection, List<Vardec> newCollection, out List<Vardec> addedItems)
        {
            addedItems = new List<Vardec>();
            foreach (var nv in newCollection)
            {
                var addVariable = true;
                foreach (var ov in originalCollection)
                {
                    if (nv.VarName == ov.VarName && nv.VarTypeName == ov.VarTypeName)
                    {
                        addVariable = false;
                        break;
                    }
                }

                if (addVariable)
                {
                    addedItems.Add(nv);
                }
            }
        }


        #endregion

        #region Public Properties
        /// <summary>
        /// Reads the ProjectFile entry of the application's Properties as text, or returns an empty
        /// string when that key is absent.
        /// </summary>
        public string CommandLineRuleProjectFile
        {
            get
            {
                if(System.Windows.Application.Current.Properties.Contains("ProjectFile"))
                    return (System.Windows.Application.Current.Properties["ProjectFile"]).ToString();

                return "";
            }
        }

        public bool CurrentRulebaseIsDirty
        {
            get { return _currentRulebaseIsDirty; }
            set { _currentRulebaseIsDirty = value; }
        }

        /// <summary>
        /// The setter replaces the manager used by every later lookup, save and auto-completion
        /// step.
        /// </summary>
        public RuleInterfaceManager RuleInterfaceManager
        {
            get { return _ruleInterfaceManager; }
            set { _ruleInterfaceManager = value; }
        }

        public RuleTableManager RuleTableManager
        {
            get { return _ruleTableManager; }
            set { _ruleTableManager = value; }
        }

        public RuleProjectManager RuleProjectManager => _ruleProjectManager;
        public RulebaseManager RulebaseManager => _rulebaseManager;
        public TaskModelManager TaskModelManager => _taskModelManager;
        public RevisionManager RevisionManager => _revisionManager;
        public UserDataManager UserLocalData => _userLocalData;

        /// <summary>
        /// Replacing the engine does not change RulebaseManager, which stays bound to the engine
        /// created in the constructor. RuntimeServices registers whichever engine is set when it is
        /// first read.
        /// </summary>
        public RuleEngine RuleEngine
        {
            get { return _ruleEngine; }
            set { _ruleEngine = value; }
        }

        public System.Windows.Controls.Primitives.StatusBar StatusStrip
        {
            get { return _statusStrip; }
            set
            {
                _statusStrip = value;
            }
        }

        /// <summary>
        /// Created on first read. The new services and the current engine are registered with
        /// RuleServiceManager under fixed names, the service level starts at None, and tracing is
        /// set to Info through a RuleEditorTraceListener.
        /// </summary>
        public IRuleRuntimeServices RuntimeServices
        {
            get
            {
                if (_runtimeServices == null)
                {
                    _runtimeServices = new ExecutionServices();
                    RuleServiceManager.Services.AddService("RuntimeServices", _runtimeServices);
                    RuleServiceManager.Services.AddService("RuleEngine", _ruleEngine);

                    _runtimeServices.ServiceLevel = RuntimeServiceLevel.None;

                    _runtimeServices.Logging.TraceLevel = System.Diagnostics.TraceLevel.Info;
                    _runtimeServices.Logging.TraceListener = new RuleEditorTraceListener();
                }

                return _runtimeServices;
            }
            // The setter stores the value without registering it; setting null makes the next read
            // create and register a new instance.
            set { _runtimeServices = value; }
        }

        /// <summary>
        /// Each read builds a new list from all loaded rulebases; the Vardec objects themselves are
        /// shared, not copied.
        /// </summary>
        public System.Collections.Generic.List<Vardec> AllRulebaseVariables
        {
            get
            {
                System.Collections.Generic.List<Vardec> vecDecs = new System.Collections.Generic.List<Vardec>();

                foreach (Rulebase rb in RulebaseManager.Rulebases.Values)
                {
                    vecDecs.AddRange(rb.Variables);
                }

                return vecDecs;
            }
        }

        public System.Collections.Generic.List<Vardec> AllTableVariables
        {
            get
            {
                System.Collections.Generic.List<Vardec> vecDecs = new System.Collections.Generic.List<Vardec>();

                foreach (Table t in RuleTableManager.Tables.Values)
                {
                    vecDecs.AddRange(t.Variables.Values);
                }

                return vecDecs;
            }
        }

        /// <summary>
        /// Each read builds a new list. Reporting and export use its count to test whether any
        /// rulebase is loaded.
        /// </summary>
        public System.Collections.Generic.List<string> AllRulebaseNames
        {
            get
            {
                System.Collections.Generic.List<string> rbNames = new System.Collections.Generic.List<string>();

                foreach (Rulebase rb in RulebaseManager.Rulebases.Values)
                {
                    rbNames.Add(rb.DisplayName);
                }

                return rbNames;
            }
        }

        public System.Collections.Generic.List<string> AllInterfaceNames
        {
            get
            {
                System.Collections.Generic.List<string> interfaceNames = new System.Collections.Generic.List<string>();

                foreach (RuleInterface ri in RuleInterfaceManager.Interfaces)
                {
                    interfaceNames.Add(ri.Name);
                }

                return interfaceNames;
            }
        }

        public System.Collections.Generic.List<string> AllTableNames
        {
            get
            {
                System.Collections.Generic.List<string> tableNames = new System.Collections.Generic.List<string>();

                foreach (Table table in RuleTableManager.Tables.Values)
                {
                    tableNames.Add(table.Name);
                }

                return tableNames;
            }
        }

        #endregion

        #region Internal (Intellisense) Methods

        /// <summary>
        /// Makes sure the binding list exists and empties it; no rules are added here.
        /// </summary>
        internal void UpdateRulebaseRules()
        {
            if (_currentRulebaseRules == null)
            {
                _currentRulebaseRules = new System.ComponentModel.BindingList<Rule>();
            }

            _currentRulebaseRules.Clear();
        }

        /// <summary>
        /// Refills the variable binding list from the current rulebase. A current rulebase must
        /// first be set by LoadRuleBase or SelectRulebase; otherwise reading its variables throws.
        /// </summary>
        internal void UpdateRulebaseVarDecs()
        {
            if (_currentRulebaseVardecs == null)
            {
                _currentRulebaseVardecs = new System.ComponentModel.BindingList<Vardec>();
            }

            _currentRulebaseVardecs.Clear();

            foreach (Vardec vardec in _currentRulebase.Variables)
            {
                _currentRulebaseVardecs.Add(vardec);
            }
        }

        #endregion

        /// <summary>
        /// Validates all loaded rulebases together with temporary rulebases generated from every
        /// table, then unloads those temporary ones. Returns the manager's validation result
        /// unchanged.
        /// </summary>
        internal bool ValidateAllRulebases(bool forceValidation, bool loadAllRulebases)
        {

            // Missing project rulebases are loaded only when asked; otherwise only what is already
            // loaded is validated.
            if (loadAllRulebases && !AllRulebasesLoaded())
                LoadAllRulebases();

            var generatedRulebases = new List<Rulebase>();
            foreach (var table in _ruleTableManager.Tables.Values)
            {
                try
                {
                    var generatedRulebase = RuleBaseGenerator.GenerateRulebase(table);
                    generatedRulebases.Add(generatedRulebase);
                }
                catch (Exception ex)
                {
                    // A table that cannot be converted is reported and left out of validation; the
                    // other tables still take part.
                    System.Windows.MessageBox.Show("Could not convert table '" + table.Name + "' to rulebase: " + ex.Message, "Generate Code", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }

            bool error = _rulebaseManager.ValidateAllRulebases(forceValidation);

            // Remove the generated rulebases if "check" is performed because the next time when "Generate File(or validate file)"  is performed, it will complain about already loaded rulebase
            foreach (Rulebase generatedRulebase in generatedRulebases)
            {
                _rulebaseManager.UnloadRulebaseById(generatedRulebase.Id);
            }

            return error;
        }


        /// <summary>
        /// Rebuilds the auto-completion dictionary from scratch. Rule and table calls go under
        /// Rules, and interface class properties and enum values go under their full type names.
        /// Root namespaces, assembly references from task diagrams and a test class follow, and
        /// everything is sorted last.
        /// </summary>
        public void UpdateAutoCompleteDictionary()
        {
            // Update the rulebase functions and the table functions
            AutoCompletionDictionary.Clear();
            foreach (var table in RuleTableManager.Tables.Values)
            {
                // The entry key is the consequent text before the first parenthesis. Example:
                // CheckHull(a, b) adds CheckHull under Rules, with the table name and full
                // signature as description. Text without a parenthesis, or starting with one, adds
                // nothing.
                var openParentsPos = table.ConsequentString.IndexOf('(');
                if (openParentsPos > 0)
                {
                    AutoCompletionDictionary.Add("Rules", table.ConsequentString.Substring(0, openParentsPos), "Table: " + table.Name + "\n" + table.ConsequentString);
                }
            }
            foreach (var rule in RulebaseManager.LoadedRules)
            {
                var openParentsPos = rule.ConsequentDisplayString.IndexOf('(');
                if (openParentsPos > 0)
                {
                    AutoCompletionDictionary.Add("Rules", rule.ConsequentDisplayString.Substring(0, openParentsPos), "Rule: " + rule.Name + "\n" + rule.ConsequentDisplayString);
                }
            }

            // Registers Rules itself as a root entry, so its members can be reached.
            AutoCompletionDictionary.Add("", "Rules", "Common namespace for all rules and tables.");

            // Auto-add the interface classes to the Scripting overview
            foreach (var rInterface in RuleInterfaceManager.Interfaces)
            {
                foreach (var type in rInterface.Types.Values)
                {
                    if (type is RuleInterfaceClass)
                    {
                        foreach (var property in ((RuleInterfaceClass)type).Properties)
                        {
                            // Each property becomes a member of its class's full type name,
                            // described by type, name and trimmed comment; the comment line is
                            // left out when it is blank.
                            AutoCompletionDictionary.Add(type.FullTypeName, property.Key, "InterfaceClass property\n" + property.Value.VarTypeName + " " + property.Value.VarName + (String.IsNullOrWhiteSpace(property.Value.Comment.Trim()) ? "" : "\n" + property.Value.Comment.Trim()));
                            AutoCompletionDictionary.AddNamespacesToRoot(type.FullTypeName, "Interface");
                            // For a dotted name, the part before the last dot is registered as a
                            // common namespace. Example: Ship.Hull.Plate adds Ship.Hull. A class
                            // with no properties or an enum with no values adds no entries at all,
                            // not even its namespace.
                            if (type.FullTypeName.Contains("."))
                            {
                                AutoCompletionDictionary.AddCommonNamespaces(type.FullTypeName.Substring(0, type.FullTypeName.LastIndexOf('.')));
                            }
                        }
                    }
                    else if (type is RuleInterfaceEnum)
                    {
                        foreach (var enumValue in ((RuleInterfaceEnum)type).EnumValues)
                        {
                            // Enum values are listed with their underlying value in the
                            // description.
                            AutoCompletionDictionary.Add(type.FullTypeName, enumValue.Key, "InterfaceEnum value (" + enumValue.Value + ")");
                            AutoCompletionDictionary.AddNamespacesToRoot(type.FullTypeName, "Interface");
                            if (type.FullTypeName.Contains("."))
                            {
                                AutoCompletionDictionary.AddCommonNamespaces(type.FullTypeName.Substring(0, type.FullTypeName.LastIndexOf('.')));
                            }
                        }
                    }
                }
            }
            AutoCompletionDictionary.Add("", "Scripting", "Standard namespace for Interfaces.");

            // Add the references that are defined in the task Documentation to find the correct namespace
            foreach (var diagram in TaskModelManager.DiagramModels)
            {
                // References declared by each task diagram are added, so their namespaces can be
                // completed.
                AutoCompletionDictionary.AddAssemblies(diagram.GetReferences());
            }

            // Create artificial test namespace to test namespace completion
            AutoCompletionDictionary.AddTestClass();

            // Sorting runs after all additions.
            AutoCompletionDictionary.SortAll();
        }
    }
}
