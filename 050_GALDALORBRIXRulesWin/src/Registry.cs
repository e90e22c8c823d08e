/*
 * A process-wide singleton that ties the design-time managers to one RuleEngine, whose
 * RulebaseManager holds the loaded rulebases. The lookup methods resolve a name against the open
 * project's directory and compare it, ignoring case, with objects already loaded, and they read
 * the file from disk only when nothing matches. Rulebases can also load on a BackgroundWorker,
 * with requests queued in order and the RulesLoaded event raised for each one. SaveAllChanges
 * writes every dirty object. Most members read CurrentProject and need a project to be open, while
 * recent projects and search strings persist through UserSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// The editor's shared state: the rule engine with its rulebase manager, the project, interface and
    /// table managers, the user's recent projects and the background loading of rulebases.
    /// </summary>
    public class Registry
    {
        /// <summary>
        /// The lock makes concurrent first calls share one instance instead of each creating its
        /// own.
        /// </summary>
        private static readonly Object PadLock = new Object();
        private static Registry _uniqueInstance;

        public delegate void RuleTableChangedEventHandler();
        public event RuleTableChangedEventHandler RuleTableUpdated;
        /// <summary>
        /// Callers raise this after a table changes, and when no handler is attached nothing
        /// happens.
        /// </summary>
        public void OnRuleTableChanged()
        {
            if (RuleTableUpdated != null)
            {
                RuleTableUpdated();
            }
        }

        public delegate void RulesLoadedEventHandler(RulesLoadedEventArgs args);
        public event RulesLoadedEventHandler RulesLoaded;
        public void OnRulesLoaded(RulesLoadedEventArgs args)
        {
            if (RulesLoaded != null)
            {
                RulesLoaded(args);
            }
        }

        /// <summary>
        /// One background load runs at a time; requests made meanwhile wait in _ruleLoadQueue.
        /// </summary>
        private class RuleLoadQueueItem
        {
            public readonly string Filename;
            public readonly RulesLoadedActionType ActionType;
            public readonly TreeNode ExpandedTreeNode;
            /// <summary>
            /// The worker fills this in, and the completion handler reads it when it raises
            /// RulesLoaded.
            /// </summary>
            public Rulebase RulebaseSearchResult;

            public RuleLoadQueueItem(string filename, RulesLoadedActionType actionType, TreeNode expandedTreeNode)
            {
                Filename = filename;
                ActionType = actionType;
                ExpandedTreeNode = expandedTreeNode;
            }
        }

        private readonly RuleEngine _ruleEngine;
        private readonly RuleProjectManager _ruleProjectManager;
        private readonly RuleInterfaceManager _ruleInterfaceManager;
        private readonly RuleTableManager _ruleTableManager;
        /// <summary>
        /// The rule list behind BindingSourceRulebaseRules.
        /// </summary>
        private readonly BindingList<Rule> _currentRulebaseRules = new BindingList<Rule>();
        private readonly BindingSource _bindingSourceRulebaseRules;
        private readonly BackgroundWorker _backgroundWorker;
        /// <summary>
        /// Requests wait here while the worker is busy, and DoWork never touches the queue.
        /// </summary>
        private readonly Queue<RuleLoadQueueItem> _ruleLoadQueue = new Queue<RuleLoadQueueItem>();
        private readonly UserSettings _us;

        public Registry()
        {
            _us = new UserSettings();
            _ruleProjectManager = new RuleProjectManager();
            _ruleEngine = new RuleEngine();
            _ruleInterfaceManager = new RuleInterfaceManager();
            _ruleTableManager = new RuleTableManager();
            _bindingSourceRulebaseRules = new BindingSource(_currentRulebaseRules, null);
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.DoWork += BackgroundWorkerDoWork;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
        }

        public static Registry GetInstance()
        {
            lock (PadLock)
            {
                // The first call creates the instance, and every later call returns that same one.
                return _uniqueInstance ?? (_uniqueInstance = new Registry());
            }
        }

        /// <summary>
        /// Paths that no longer exist on disk are left out of the result but stay stored.
        /// </summary>
        public string[] GetMRUProjects()
        {
            // For example, if [a, b] is stored and b was deleted, the result is [a] and the stored
            // list still holds both.
            List<string> existing = new List<string>();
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
            return existing.ToArray();
        }

        /// <summary>
        /// The path moves to the front; an earlier copy with the same case-insensitive name is dropped.
        /// </summary>
        public void UpdateMRUProjects(string path)
        {
            // For example, if ["B", "a"] is stored, "A" gives ["A", "B"], keeping the new casing.
            // The list has no length limit and is saved at once.
            List<string> newList = new List<string> { path };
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
            _us.MRUProjects = newList.ToArray();
            _us.Save();
        }

        public string[] GetStoredSearchStrings()
        {
            return _us.SearchStrings ?? new string[] { };
        }

        /// <summary>
        /// The search string moves to the front; at most ten are kept, the oldest dropped first.
        /// </summary>
        public void UpdateStoredSearchStrings(string searchString)
        {
            List<string> newList = new List<string>(GetStoredSearchStrings());
            // Remove matches case exactly, so "Foo" and "foo" are kept as two separate entries.
            newList.Remove(searchString);
            newList.Insert(0, searchString);
            // With ten stored and a new string, the insert makes eleven and the oldest goes. A
            // string that was already stored moves to the front and leaves the count unchanged.
            if (newList.Count > 10)
                newList.RemoveAt(newList.Count - 1);
            _us.SearchStrings = newList.ToArray();
            _us.Save();
        }

        private string ProjectPath(string filename)
        {
            // This needs an open project, because it reads CurrentProject.ProjectDirectory.
            return RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, filename);
        }

        public bool AllRulebasesLoaded()
        {
            // A project with no rulebase paths counts as fully loaded.
            foreach (string rulebasePath in _ruleProjectManager.CurrentProject.GetRulebasePaths())
            {
                if (GetRulebaseFromCache(rulebasePath) == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only files not already loaded are read, so loaded copies and their unsaved edits are kept.
        /// </summary>
        public void LoadAllRulebases()
        {
            foreach (string rulebasePath in _ruleProjectManager.CurrentProject.GetRulebasePaths())
            {
                if (GetRulebaseFromCache(rulebasePath) == null)
                {
                    // The loaded rulebase isn't kept here, because later lookups search
                    // RulebaseManager.Rulebases. Load errors pass to the caller, unlike in
                    // GetRulebaseFromFilename.
                    RulebaseManager.LoadRulebaseFromFile(ProjectPath(rulebasePath));
                }
            }
        }

        public void LoadAllRulebasesTablesAndInterfaces()
        {
            string[] rulebasePaths = RuleProjectManager.CurrentProject.GetRulebasePaths();
            // Sorting loads files in a fixed order, whatever order the project lists them in. A
            // failed file doesn't stop the loop: rulebases and interfaces show a message box, and
            // tables are only logged.
            Array.Sort(rulebasePaths, StringComparer.InvariantCulture);
            foreach (string rulebasePath in rulebasePaths)
            {
                GetRulebaseFromFilename(rulebasePath);
            }

            string[] tablePaths = RuleProjectManager.CurrentProject.GetTablePaths();
            Array.Sort(tablePaths, StringComparer.InvariantCulture);
            foreach (string tablePath in tablePaths)
            {
                GetTableFromFilename(tablePath);
            }

            string[] interfacePaths = RuleProjectManager.CurrentProject.GetInterfacePaths();
            Array.Sort(interfacePaths, StringComparer.InvariantCulture);
            foreach (string interfacePath in interfacePaths)
            {
                GetInterfaceFromFilename(interfacePath);
            }
        }

        /// <summary>
        /// Relative names are resolved against the project directory; null when the file is not loaded.
        /// </summary>
        public Rulebase GetRulebaseFromCache(string filename)
        {
            foreach (Rulebase rb in RulebaseManager.Rulebases.Values)
            {
                // Both sides are full paths compared without regard to case, so "A.RB" matches
                // "a.rb". The project path is recomputed for each rulebase.
                if (string.Compare(rb.Filename, ProjectPath(filename), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return rb;
                }
            }
            return null;
        }

        /// <summary>
        /// A load failure is shown to the user and null is returned.
        /// </summary>
        public Rulebase GetRulebaseFromFilename(string filename)
        {
            Rulebase rulebaseToLoad = GetRulebaseFromCache(filename);
            if (rulebaseToLoad == null)
            {
                try
                {
                    rulebaseToLoad = RulebaseManager.LoadRulebaseFromFile(ProjectPath(filename));
                }
                catch (Exception ex)
                {
                    // After a failure the result stays null, and null is returned.
                    MessageBox.Show("An error occured while loading rulebase: \n" + ex.Message, "Load Rulebase Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return rulebaseToLoad;
        }

        public void GetRulebaseFromFilenameStart(string filename, RulesLoadedActionType actionType)
        {
            GetRulebaseFromFilenameStart(filename, actionType, null);
        }

        /// <summary>
        /// Loads the rulebase on a background worker and raises RulesLoaded with the given action when done.
        /// </summary>
        public void GetRulebaseFromFilenameStart(string filename, RulesLoadedActionType actionType, TreeNode expandedNode)
        {
            RuleLoadQueueItem item = new RuleLoadQueueItem(filename, actionType, expandedNode);
            // For example, if A, B and C arrive together, A starts at once and B and C wait. Each
            // completion then starts the next request.
            if (_backgroundWorker.IsBusy)
            {
                _ruleLoadQueue.Enqueue(item);
            }
            else
            {
                // The item becomes e.Argument in DoWork and comes back as e.Result.
                _backgroundWorker.RunWorkerAsync(item);
            }
        }

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            RuleLoadQueueItem queueItem = (RuleLoadQueueItem)e.Argument;
            // This runs on a pool thread. It checks the cache first, so a file loaded since the
            // request isn't read twice. An exception here ends up in e.Error.
            queueItem.RulebaseSearchResult = GetRulebaseFromCache(queueItem.Filename) ?? RulebaseManager.LoadRulebaseFromFile(ProjectPath(queueItem.Filename));
            e.Result = queueItem;
        }

        /// <summary>
        /// Runs on the thread that started the worker; a failed load is shown and raises no event.
        /// </summary>
        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When the load failed, e.Result must not be read, because reading it rethrows the
            // error, so the event is raised only in the else branch.
            if (e.Error != null)
            {
                MessageBox.Show("An error occured while loading rulebase:\n " + e.Error.Message, "Load Rulebase Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                RuleLoadQueueItem resultItem = (RuleLoadQueueItem)e.Result;
                OnRulesLoaded(new RulesLoadedEventArgs(resultItem.ActionType, resultItem.RulebaseSearchResult, resultItem.ExpandedTreeNode));
            }

            // The queue advances after failures too, so one bad file doesn't stall later requests.
            // The worker is no longer busy here, so the next item starts at once.
            if (_ruleLoadQueue.Count > 0)
            {
                RuleLoadQueueItem next = _ruleLoadQueue.Dequeue();
                GetRulebaseFromFilenameStart(next.Filename, next.ActionType, next.ExpandedTreeNode);
            }
        }

        /// <summary>
        /// The first loaded interface with this file path, else loaded from disk; a failure is shown and
        /// null returned.
        /// </summary>
        public RuleInterface GetInterfaceFromFilename(string filename)
        {
            // The first match wins, compared as a full path without regard to case.
            foreach (RuleInterface i in RuleInterfaceManager.Interfaces)
            {
                if (string.Compare(i.InterfaceFilePath, ProjectPath(filename), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return i;
                }
            }

            try
            {
                return RuleInterfaceManager.LoadInterfaceFromFile(ProjectPath(filename));
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occured while loading interface: " + ex.Message, "Load Interface Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        /// <summary>
        /// A table load failure is only logged, and null is returned.
        /// </summary>
        public Table GetTableFromFilename(string filename)
        {
            foreach (Table table in RuleTableManager.Tables.Values)
            {
                if (string.Compare(table.Path, ProjectPath(filename), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return table;
                }
            }

            try
            {
                return RuleTableManager.LoadTableFromFile(ProjectPath(filename));
            }
            catch (Exception ex)
            {
                // This only logs, so loading many tables never stops at a dialog for each failure.
                LogUtility.Error("Could not load table: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Saves the dirty project, rulebases, interfaces and tables, after asking when getUserConfirmation
        /// is set. dialogResult is the user's answer, or Cancel when saving failed.
        /// </summary>
        public bool SaveAllChanges(bool getUserConfirmation, out DialogResult dialogResult)
        {
            // Yes is the default when no question is asked, and it is also the value left when
            // there is no project or nothing is dirty, so a closing form isn't held open.
            dialogResult = DialogResult.Yes;
            if (RuleProjectManager.CurrentProject == null)
                return false;

            // The dirty flags are collected first, so the user is asked only when something would
            // be saved.
            bool dirtyProject = RuleProjectManager.CurrentProject.IsDirty;
            bool dirtyRulebases = false;
            foreach (Rulebase rb in RulebaseManager.Rulebases.Values)
                dirtyRulebases |= rb.IsDirty;
            bool dirtyInterfaces = false;
            foreach (RuleInterface ri in RuleInterfaceManager.Interfaces)
                dirtyInterfaces |= ri.IsDirty;
            bool dirtyTables = false;
            foreach (Table table in RuleTableManager.Tables.Values)
                dirtyTables |= table.IsDirty();

            if (!(dirtyProject || dirtyRulebases || dirtyInterfaces || dirtyTables))
                return false;

            if (getUserConfirmation)
            {
                dialogResult = MessageBox.Show("Do you want to save changes?", "Save Changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            }
            // No or Cancel saves nothing, and that answer is passed back to the caller.
            if (dialogResult != DialogResult.Yes)
                return false;

            // Errors are collected rather than thrown, so one failure doesn't stop the remaining
            // saves.
            string resultStr = String.Empty;
            if (dirtyProject)
            {
                try
                {
                    RuleProjectManager.CurrentProject.SaveProject();
                }
                catch (Exception ex)
                {
                    resultStr += ex.Message + Environment.NewLine;
                }
            }

            foreach (Rulebase rb in RulebaseManager.Rulebases.Values)
            {
                string errorMsg;
                // Rulebases and tables report failure through an out message, while the project
                // and interfaces throw.
                if (rb.IsDirty && !rb.Save(out errorMsg))
                {
                    resultStr += errorMsg + Environment.NewLine;
                }
            }

            foreach (RuleInterface ni in RuleInterfaceManager.Interfaces)
            {
                if (ni.IsDirty)
                {
                    try
                    {
                        ni.Save(InterfaceFormat.RuleInterfaceXML, ProjectPath(ni.InterfaceFilePath));
                    }
                    catch (Exception ex)
                    {
                        resultStr += ex.Message + Environment.NewLine;
                    }
                }
            }

            foreach (Table table in RuleTableManager.Tables.Values)
            {
                string errorMsg;
                if (table.IsDirty() && !table.SaveAsXML(ProjectPath(table.Path), out errorMsg))
                {
                    resultStr += errorMsg + Environment.NewLine;
                }
            }

            // All messages appear in one box, and Cancel tells a closing window to stay open.
            if (resultStr.Length > 0)
            {
                MessageBox.Show("An error occured while saving: " + resultStr, "Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                dialogResult = DialogResult.Cancel;
                return false;
            }
            // The result is true only when something was dirty and every save succeeded.
            return true;
        }

        /// <summary>
        /// Strings joined with the platform newline, no trailing newline.
        /// </summary>
        public static String StringsToMultilineString(String[] strings)
        {
            // For example, ["a", "b"] becomes "a", then a newline, then "b".
            return String.Join(Environment.NewLine, strings);
        }

        /// <summary>
        /// Empty lines are dropped.
        /// </summary>
        public static String[] MultilineStringToStrings(String multilineString)
        {
            // The split uses the whole newline sequence, so "a", two newlines and then "b" gives
            // ["a", "b"].
            return multilineString.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The project file named on the command line, opened instead of the most recent one.
        /// </summary>
        public string CommandLineRuleProjectFile { get; set; }

        public RuleInterfaceManager RuleInterfaceManager { get { return _ruleInterfaceManager; } }
        public RuleTableManager RuleTableManager { get { return _ruleTableManager; } }
        public RuleProjectManager RuleProjectManager { get { return _ruleProjectManager; } }
        /// <summary>
        /// This is the engine's own manager, so the rulebases loaded through the registry are the
        /// ones the engine holds.
        /// </summary>
        public RulebaseManager RulebaseManager { get { return _ruleEngine.RulebaseManager; } }
        public RuleEngine RuleEngine { get { return _ruleEngine; } }
        public BindingSource BindingSourceRulebaseRules { get { return _bindingSourceRulebaseRules; } }

        /// <summary>
        /// Each call builds a new list in the collection's enumeration order.
        /// </summary>
        public List<string> AllRulebaseNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (Rulebase rb in RulebaseManager.Rulebases.Values)
                    names.Add(rb.DisplayName);
                return names;
            }
        }

        public List<string> AllInterfaceNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (RuleInterface ri in RuleInterfaceManager.Interfaces)
                    names.Add(ri.Name);
                return names;
            }
        }

        public List<string> AllTableNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (Table table in RuleTableManager.Tables.Values)
                    names.Add(table.Name);
                return names;
            }
        }

        /// <summary>
        /// Empties the rule list that the rule editors bind to, after rules were added.
        /// </summary>
        internal void UpdateRulebaseRules()
        {
            // Clearing the BindingList raises a reset through the binding source, so bound views
            // refresh.
            _currentRulebaseRules.Clear();
        }
    }
}
