/*
 * Wraps an ITask of protocol "Project" as a project folder. Folder is the task's Name and
 * ProjectNumber its Number, while yard name, yard number and folder description are packed into
 * its Description by Details. Historic status lives only in the concluded task's ConcludedOn: a
 * past date means historic and a far future one means live. Find and FindAll load all projects
 * through a new transaction and filter them in memory, and FindPrimaryScope finds the Scope task
 * whose parent is this project.
 */
namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using GALDALOR.BRIX.BRUM;

    /// <summary>
    /// Class Projekt
    /// </summary>
    public class Project : BiznissObject
    {
        private readonly ITask _project;
        /// <summary>
        /// Held only in memory and filled only by the IsHistoric setter, so it is empty on every
        /// newly created or loaded instance.
        /// </summary>
        private string _completedDate = string.Empty;

        /// <summary>
        /// Creates a proposed task with the shared "Project" protocol, which the finders search by.
        /// </summary>
        public Project()
        {
            _project = TaskFactory.GetInstance().CreateProposedTask("Project", "", _bt.UnitOfWork);
            _project.Protocol = Protocol.GetProtocol("Project", _bt.UnitOfWork);
        }

        /// <summary>
        /// Looks the task up by GUID through this object's ITaskFinder.
        /// </summary>
        public Project(Guid guid)
        {
            var searchTask = (ITaskFinder)_bt.Finder("ITaskFinder");
            _project = (ITask)searchTask.Exists(guid);
        }

        /// <summary>
        /// Used by LoadAllProjectsFromDB to wrap tasks already found.
        /// </summary>
        internal Project(ITask task)
        {
            _project = task;
        }

        #region Properties
        public ITask Function { get { return _project; } }
        #endregion
        #region Methods
        /// <summary>
        /// Returns Folder, which is "" when no task is wrapped.
        /// </summary>
        public override string ToString()
        {
            return Folder;
        }
        #endregion
        public string Folder
        {
            get { return _project == null ? "" : _project.Name; }
            set { if (_project != null) _project.Name = value; }
        }

        /// <summary>
        /// Kept in slot 2 of Details. As with YardName and YardNumber, each set reads all three
        /// slots, changes one and writes all of them back.
        /// </summary>
        public string FolderDescription
        {
            get
            {
                var temp = new Details(_project);
                return temp.Description;
            }
            set
            {
                var temp = new Details(_project) { Description = value };
                temp.Save();
            }
        }

        public string ProjectNumber
        {
            get
            {
                return _project.Number;

            }
            set { _project.Number = value; }
        }

        public string YardName
        {
            get
            {
                var temp = new Details(_project);
                return temp.YardName;
            }
            set
            {
                var temp = new Details(_project) { YardName = value };
                temp.Save();
            }
        }

        public string YardNumber
        {
            get
            {
                var temp = new Details(_project);
                return temp.YardNumber;
            }
            set
            {
                var temp = new Details(_project) { YardNumber = value };
                temp.Save();
            }
        }

        /// <summary>
        /// Concludes the task at the current time instead of removing it, so IsHistoric reads true
        /// once that moment has passed.
        /// </summary>
        public void Delete()
        {
            _project.Conclude(DateTime.Now);
        }

        /// <summary>
        /// Permanently deletes the task, every descendant component and all their attachments.
        /// </summary>
        public void DeepDelete()
        {
            DeepDeleteTask(_project);
        }

        private void DeepDeleteTask(ITask task)
        {
            // Counts down because RemoveComponent shrinks the list, which keeps the lower indexes
            // valid. Each child is detached and deleted recursively before its parent is deleted.
            for(int i = task.Components.Data.Count - 1; i >= 0; i--)
            {
                ITask child = task.Components.Data.Items[i];
                task.RemoveComponent(child);
                DeepDeleteTask(child);
            }
            task.DeleteAttachments();
            task.Delete();
        }

        /// <summary>
        /// Load all projects defined in the database
        /// </summary>
        /// <returns></returns>
        private static Projects LoadAllProjectsFromDB()
        {
            // The full load is timed and the start and end times go to Utilities.DebugLog.
            DateTime a, b;
            a = DateTime.Now;
            var projects = new Projects();
            var bt = new BiznissTransaction();
            var searchTask = (ITaskFinder)bt.Finder("ITaskFinder");
            var taskType = Protocol.GetProtocol("Project", bt.UnitOfWork);
            foreach (var task in searchTask.Find(taskType).Values)
            {
                projects.Add(new Project(task));
            }
            b = DateTime.Now;
            Utilities.DebugLog("Load all projects from DB", a, b);
            return projects;
        }

        /// <summary>
        /// Any historicType other than the HistoricOnly or LiveOnly names keeps both live and
        /// historic projects. The out lists collect the folder, yard name and yard number of each
        /// passing project, and Utilities.RemoveDuplicates is then applied to each list.
        /// </summary>
        public static BindingList<Project> FindAll(string historicType, out List<string> folders, out List<string> yardNames,
                                      out List<string> yardNumbers)
        {
            var querryIn = LoadAllProjectsFromDB();
            var results = new Projects();
            folders = new List<string>();
            yardNames = new List<string>();
            yardNumbers = new List<string>();
            foreach (var p in querryIn)
            {
                var bPassCheck = true;
                // Consider active / concluded / both
                if (historicType == HistoricEnum.HistoricOnly.ToString()
                    && p.IsHistoric == false)
                {
                    bPassCheck = false;
                }
                if (historicType == HistoricEnum.LiveOnly.ToString()
                    && p.IsHistoric == true)
                {
                    bPassCheck = false;
                }

                if (bPassCheck == true)
                {
                    results.Add(p);
                    folders.Add(p.Folder);
                    yardNames.Add(p.YardName);
                    yardNumbers.Add(p.YardNumber);
                }
            }
            // Filter duplicates
            folders = Utilities.RemoveDuplicates(folders);
            yardNames = Utilities.RemoveDuplicates(yardNames);
            yardNumbers = Utilities.RemoveDuplicates(yardNumbers);
            return results;
        }

        /// <summary>
        /// An empty filter matches anything. Non-empty filters compare ordinally ignoring case, so
        /// "yard a" matches "Yard A". Every filter must pass, along with the historicType rule used
        /// by FindAll.
        /// </summary>
        public static Projects Find(string historicType, string folder, string yardName, string yardNumber)
        {
            DateTime a, b;
            a = DateTime.Now;            
            var querryIn = LoadAllProjectsFromDB();
            var results = new Projects();
            foreach (var p in querryIn)
            {
                var bPassCheck = true;
                if (folder != "" && string.Equals(p.Folder, folder, StringComparison.OrdinalIgnoreCase) == false)
                {
                    bPassCheck = false;
                }
                if (yardName != "" && string.Equals(p.YardName, yardName, StringComparison.OrdinalIgnoreCase) == false)
                {
                    bPassCheck = false;
                }
                if (yardNumber != "" && string.Equals(p.YardNumber, yardNumber, StringComparison.OrdinalIgnoreCase) == false)
                {
                    bPassCheck = false;
                }
                // Consider active / concluded / both
                if (historicType == HistoricEnum.HistoricOnly.ToString()
                    && p.IsHistoric == false)
                {
                    bPassCheck = false;
                }
                if (historicType == HistoricEnum.LiveOnly.ToString()
                    && p.IsHistoric == true)
                {
                    bPassCheck = false;
                }

                if (bPassCheck == true)
                {
                    results.Add(p);
                }
            }
            b = DateTime.Now;
            Utilities.DebugLog("Find projects", a, b);
            return results;
        }


        public Guid OID
        {
            get { return _project == null ? Guid.Empty : _project.Oid; }
        }

        /// <summary>
        /// The getter needs a concluded task dated strictly before now. The setter moves
        /// ConcludedOn ten years back for true or 500 years ahead for false, concluding the task
        /// first if needed, and then sets CompletedDate to the current time text or to "".
        /// </summary>
        public bool IsHistoric
        {
            get
            {
                return (_project.ConcludedTask != null && _project.ConcludedTask.ConcludedOn < DateTime.Now); // Concludedn (historisk ) only if concluded on date is less than now
            }
            set
            {
                var dt = DateTime.Now;
                dt = value ? dt.AddYears(-10) : dt.AddYears(500);
                if (_project.ConcludedTask == null)
                {
                    _project.Conclude(dt);
                }
                else
                {
                    _project.ConcludedTask.ConcludedOn = dt;
                }
                CompletedDate = (_project.ConcludedTask != null && _project.ConcludedTask.ConcludedOn < DateTime.Now) ? DateTime.Now.ToString(CultureInfo.CurrentCulture) : "";
            }
        }

        /// <summary>
        /// CompletedDate property is just used for display.  The CompletedDate is actually
        /// stored by the concluded on date.
        /// </summary>
        public string CompletedDate
        {
            get { return _completedDate; }
            set { _completedDate = value; }
        }

        /// <summary>
        /// Empty when there is no proposed task or its date is not in the past; otherwise the date
        /// in the current culture.
        /// </summary>
        public string CreatedDate
        {
            get { return _project.ProposedTask == null || _project.ProposedTask.ProposedOn >= DateTime.Now ? "" : _project.ProposedTask.ProposedOn.ToString(CultureInfo.CurrentCulture); }
        }



        public bool IsOwner(Drawing draw)
        {
            return false;
        }

        public void Detach(Drawing draw)
        {
        }

        public void Attach(Drawing draw)
        {
        }

        /// <summary>
        /// Searches the given tasks, or else all "Scope" tasks, for the first one whose parent has
        /// this project's Oid. Without a match it constructs a Scope from this project and a new
        /// GUID.
        /// </summary>
        public Scope FindPrimaryScope(Tasks tasks = null)
        {
            var searchTask = (ITaskFinder)_bt.Finder("ITaskFinder");
            var splitIn = Protocol.GetProtocol("Scope", _bt.UnitOfWork);
            foreach (var ts in (tasks ?? searchTask.Find(splitIn)).Values)
            {
                if (ts.Parent != null && ts.Parent.Oid == _project.Oid)
                {
                    return new Scope(ts);
                }
            }
            return new Scope(this, Guid.NewGuid());
        }
        #region Details
        /// <summary>
        /// Slots 0 to 2 hold yard name, yard number and description. With a null task nothing is
        /// loaded and Save writes nothing.
        /// </summary>
        private class Details : DetailsBase
        {
            private readonly ITask _project;

            public string YardName
            {
                get { return GetString(0); }
                set { SetString(0, value); }
            }

            public string YardNumber
            {
                get { return GetString(1); }
                set { SetString(1, value); }
            }

            public string Description
            {
                get { return GetString(2); }
                set { SetString(2, value); }
            }

            public Details(ITask proj)
            {
                _project = proj;
                SetItemCount(3);
                if (_project != null) SetData(_project.Description);
            }

            public void Save()
            {
                if (_project != null)
                    _project.Description = GetData();
            }
        }
        #endregion
    }
}
