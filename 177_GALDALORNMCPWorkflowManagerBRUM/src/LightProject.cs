/*
 * Presents a project and its primary scope through one set of properties that work in one of two
 * modes. Online, it is backed by a Project and Scope object; offline, by a project XmlElement and
 * its Scope child element. Each property checks the offline flag set at construction and reads or
 * writes either the object model or the matching XML attribute. FindAllProjectsProxy loads all
 * project and scope tasks in one transaction and turns each project that has a scope into a
 * LightProjectProxy with precomputed display values. FilterProjects narrows such a list, and a
 * proxy builds its full LightProject only when RealLightProject is first read.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class LightProject
    {
        private Project _proj;
        private Scope _scope;
        /// <summary>
        /// Fixed by the constructor: true only for the XmlElement constructor, or copied from an
        /// instance built that way. It picks which backing store every property uses.
        /// </summary>
        private readonly bool _offline;
        /// <summary>
        /// Offline project element; its attributes hold project-level values and its Scope child
        /// holds the scope values.
        /// </summary>
        private readonly XmlElement _projelm;
        private int _numberofcalculations = -1;

        public Project Proj
        {
            get { return _proj; }
        }

        /// <summary>
        /// Creates a new Project and takes its primary scope, passing null as the task collection.
        /// </summary>
        public LightProject()
        {
            _proj = new Project();
            _scope = _proj.FindPrimaryScope(null);
        }

        /// <summary>
        /// Takes over the other instance's project, scope, offline flag and both XML elements.
        /// </summary>
        public LightProject(LightProject project)
        {
            _proj = project.Proj;
            _scope = project.Scope;
            _offline = project._offline;
            _projelm = project._projelm;
            ScopeElm = project.ScopeElm;
        }

        /// <summary>
        /// Wraps an existing project; the given task collection is passed to FindPrimaryScope to
        /// locate the scope.
        /// </summary>
        public LightProject(Project proj, Tasks tasks)
        {
            _proj = proj;
            _scope = proj.FindPrimaryScope(tasks);
        }

        /// <summary>
        /// Offline mode sets only the XML elements, so _proj and _scope stay null: Proj, Project
        /// and Scope return null, and Attach, Detach and IsOwner need an online instance. ScopeElm
        /// is null when the element has no Scope child.
        /// </summary>
        public LightProject(XmlElement projelm)
        {
            _projelm = projelm;
            ScopeElm = (XmlElement) projelm.SelectSingleNode("Scope");
            _offline = true;
        }

        public string ProjectName
        {
            get
            {
                if (_offline)
                {
                    // XmlElement.GetAttribute returns an empty string for an absent attribute, so
                    // a missing value reads as empty rather than null.
                    return _projelm.GetAttribute("Folder");
                }
                return _proj.Folder;
            }
            set
            {
                if (_offline)
                {
                    _projelm.SetAttribute("Folder", value);
                }
                else
                {
                    _proj.Folder = value;
                }
            }
        }

        public string ProjectReference
        {
            get
            {
                if (_offline)
                {
                    return _projelm.GetAttribute("ProjectNumber");
                }
                return _proj.ProjectNumber;
            }
            set
            {
                if (_offline)
                {
                    _projelm.SetAttribute("ProjectNumber", value);
                }
                else
                {
                    _proj.ProjectNumber = value;
                }
            }
        }

        public string Manufacturer
        {
            get
            {
                if (_offline)
                {
                    return _projelm.GetAttribute("YardName");
                }
                return _proj.YardName;
            }
            set
            {
                if (_offline)
                {
                    _projelm.SetAttribute("YardName", value);
                }
                else
                {
                    _proj.YardName = value;
                }
            }
        }

        public string ProjectCategory
        {
            get
            {
                if (_offline)
                {
                    return _projelm.GetAttribute("YardNumber");
                }
                return _proj.YardNumber;
            }
            set
            {
                if (_offline)
                {
                    _projelm.SetAttribute("YardNumber", value);
                }
                else
                {
                    _proj.YardNumber = value;
                }
            }
        }

        /// <summary>
        /// Scope-level values live on the Scope child element offline and on _scope online.
        /// </summary>
        public string Responsible
        {
            get
            {
                if (_offline)
                {
                    return ScopeElm.GetAttribute("JobTitle");
                }
                return _scope.JobTitle;
            }
            set
            {
                if (_offline)
                {
                    ScopeElm.SetAttribute("JobTitle", value);
                }
                else
                {
                    _scope.JobTitle = value;
                }
            }
        }

        public string Department
        {
            // Derived on each read from Responsible, so it follows any change to the job title.
            get { return Utilities.GetDepartmentName(Responsible); }
        }
     
        public string Description
        {
            get
            {
                if (_offline)
                {
                    return ScopeElm.GetAttribute("JobInformation");
                }
                return _scope.JobInformation;
            }
            set
            {
                if (_offline)
                {
                    ScopeElm.SetAttribute("JobInformation", value);
                }
                else
                {
                    _scope.JobInformation = value;
                }
            }
        }

        public bool Completed
        {
            get
            {
                if (_offline)
                {
                    // An absent attribute counts as false. Any other text must parse as a Boolean,
                    // otherwise Boolean.Parse throws FormatException; the setter writes
                    // value.ToString(), which parses back.
                    string tmp = _projelm.GetAttribute("IsHistoric");
                    return tmp != "" && Boolean.Parse(tmp);
                }
                return _proj.IsHistoric;
            }
            set
            {
                if (_offline)
                {
                    _projelm.SetAttribute("IsHistoric", value.ToString());
                }
                else
                {
                    _proj.IsHistoric = value;
                }
            }
        }

        public string Status
        {
            // Derived from Completed; this is the text FilterProjects matches a status filter
            // against.
            get { return Completed ? "Completed" : "Ongoing"; }
        }

        public string CompletedDate
        {
            get
            {
                if (_offline)
                {
                    return _projelm.GetAttribute("CompletedDate");
                }
                return _proj.CompletedDate;
            }
        }

        public string CreatedDate
        {
            get
            {
                if (_offline)
                {
                    return _projelm.GetAttribute("CreatedDate");
                }
                return _proj.CreatedDate;
            }
        }

        public int NumberOfCalculations
        {
            set { _numberofcalculations = value; }
            get
            {
                _numberofcalculations = 0;
                return _numberofcalculations;
            }
        }


        public Guid OID
        {
            get
            {
                if (!_offline)
                {
                    return _proj.OID;
                }
                    // The Guid constructor throws FormatException when the attribute is missing or
                    // malformed.
                    return new Guid(_projelm.GetAttribute("OID"));
            }
        }

        public Guid ScopeOID
        {
            get
            {
                if (!_offline)
                {
                    return _scope.OID;
                }
                    // Parsed the same way as OID, but from the Scope child element.
                    return new Guid(ScopeElm.GetAttribute("OID"));
            }
        }

        /// <summary>
        /// Returns a new list holding, in input order, each proxy that passes all four filters; the
        /// input list is not changed. A filter that is null, empty or exactly "All" passes
        /// everything; otherwise it must occur as a case-insensitive substring of the matching
        /// field. Example: statusFilter "going" keeps "Ongoing" items and drops "Completed" ones.
        /// </summary>
        public static LightProjectsProxy FilterProjects(LightProjectsProxy projectList, string nameFilter, string responsibleFilter, string unitFilter, string statusFilter)
        {
            if (projectList == null)
            {
                throw new ArgumentNullException("projectList");
            }
            LightProjectsProxy listProjects = new LightProjectsProxy();
            foreach (LightProjectProxy item in projectList)
            {
                // The "All" test uses ==, so it is case-sensitive: "all" is not treated as "no
                // filter" but is matched as a substring.
                if ((String.IsNullOrEmpty(nameFilter) || nameFilter == "All" || item.ProjectName.IndexOf(nameFilter, StringComparison.OrdinalIgnoreCase) >= 0) &&
                    (String.IsNullOrEmpty(responsibleFilter) || responsibleFilter == "All" || item.Responsible.IndexOf(responsibleFilter, StringComparison.OrdinalIgnoreCase) >= 0) &&
                    (String.IsNullOrEmpty(unitFilter) || unitFilter == "All" || item.Department.IndexOf(unitFilter, StringComparison.OrdinalIgnoreCase) >= 0) &&
                    (String.IsNullOrEmpty(statusFilter) || statusFilter == "All" || item.Status.IndexOf(statusFilter, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    listProjects.Add(item);
                }
            }
            return listProjects;
        }

        /// <summary>
        /// Both lookups share one BiznissTransaction. Only project tasks that have a scope task
        /// produce a proxy, and the others are left out of the result.
        /// </summary>
        public static LightProjectsProxy FindAllProjectsProxy()
        {
            LightProjectsProxy list = new LightProjectsProxy();

            BiznissTransaction bt = new BiznissTransaction();
            ITaskFinder taskfinder = (ITaskFinder) bt.Finder("ITaskFinder");
            Protocol protocol = Protocol.GetProtocol("Project", bt.UnitOfWork);
            Tasks projectTasks = taskfinder.Find(protocol);
            // The two-item DetailsBase is refilled from each project task's Description; its first
            // item becomes Manufacturer and its second ProjectCategory.
            DetailsBase data = new DetailsBase();
            data.SetItemCount(2);

            Protocol protocol2 = Protocol.GetProtocol("Scope", bt.UnitOfWork);
            Tasks scopeTasks = taskfinder.Find(protocol2);
            Dictionary<Guid, ITask>.ValueCollection scopes = scopeTasks.Values;
            // Maps a parent OID to its scope. When a project has several scope tasks, only the
            // first one enumerated is kept.
            Dictionary<Guid, ITask> s = new Dictionary<Guid, ITask>();
            foreach (ITask scope in scopes)
            {
                Guid sPOid = scope.Parent.Oid;

                if (!s.ContainsKey(sPOid))
                {
                    s.Add(sPOid, scope);
                }
            }

            foreach (ITask task in projectTasks.Values)
            {
                data.SetData(task.Description);
                ITask currentscope = null;
                if (s.ContainsKey(task.Oid))
                {
                    currentscope = s[task.Oid];
                }

                if (currentscope != null)
                {
                    // CreatedDate follows the same rule with the proposed time. Both task
                    // collections are handed to every proxy, so RealLightProject can reuse them
                    // instead of querying again.
                    LightProjectProxy light = new LightProjectProxy(task.Oid)
                    {
                        // A project counts as completed only if its concluded time is already
                        // past; CompletedDate is then the concluded time.
                        Completed = (task.ConcludedTask != null && task.ConcludedTask.ConcludedOn < DateTime.Now),
                        Status = (task.ConcludedTask != null && task.ConcludedTask.ConcludedOn < DateTime.Now) ? "Completed" : "Ongoing",
                        Description = currentscope.Description,
                        Manufacturer = data.GetString(0),
                        ProjectCategory = data.GetString(1),
                        ProjectName = task.Name,
                        ProjectReference = task.Number,
                        CompletedDate = (task.ConcludedTask != null && task.ConcludedTask.ConcludedOn < DateTime.Now) ? task.ConcludedTask.ConcludedOn.ToString() : string.Empty,
                        CreatedDate = (task.ProposedTask != null && task.ProposedTask.ProposedOn < DateTime.Now) ? task.ProposedTask.ProposedOn.ToString() : string.Empty,
                        Responsible = currentscope.Name,
                        Department = Utilities.GetDepartmentName(currentscope.Name),
                        NumberOfCalculations = 0,
                        PorjectTasks = projectTasks,
                        ScopeTasks = scopeTasks
                    };
                    list.Add(light);
                }
            }
            return list;
        }

        /// <summary>
        /// Online instances deep-delete the project, drop both references and return, so the XML
        /// branch never runs for them. Offline instances remove their element from the offline
        /// document's root and save; nothing happens if that document or root is null. RemoveChild
        /// throws ArgumentException if the element is not a direct child of the root.
        /// </summary>
        public void Delete()
        {
            if (_proj != null)
            {
                _proj.DeepDelete();
                _proj = null;
                _scope = null;
                return;
            }

            if (_projelm != null)
            {
                XmlDocument doc = OfflineService.Offline;
                if ((doc != null) && (doc.DocumentElement != null))
                {
                    doc.DocumentElement.RemoveChild(_projelm);
                    OfflineService.SaveOffline();
                }
            }
        }

        /// <summary>
        /// Attach, Detach and IsOwner pass straight through to the Project.
        /// </summary>
        public void Attach(Drawing draw)
        {
            _proj.Attach(draw);
        }

        public void Detach(Drawing draw)
        {
            _proj.Detach(draw);
        }

        public bool IsOwner(Drawing draw)
        {
            return _proj.IsOwner(draw);
        }

        public bool Offline
        {
            get { return _offline; }
        }

        public Project Project
        {
            get { return _proj; }
        }

        public Scope Scope
        {
            get { return _scope; }
        }

        public XmlElement ScopeElm { get; private set; }
    }

    public class LightProjects : List<LightProject>
    {
        /// <summary>
        /// Linear scan returning the first project whose OID matches, or null. Each comparison
        /// reads OID, so an offline entry with an unreadable OID attribute throws during the
        /// search.
        /// </summary>
        public LightProject Find(Guid oid)
        {
            foreach (LightProject project in this)
            {
                if (oid == project.OID)
                {
                    return project;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Holds the display values filled in by FindAllProjectsProxy plus the project task OID, and
    /// builds the full LightProject only on demand.
    /// </summary>
    public class LightProjectProxy
    {
        private LightProject _realLightProject;
        private Guid _lightProjectID;

        /// <summary>
        /// When set, RealLightProject uses these collections instead of querying the task finder.
        /// </summary>
        public Tasks PorjectTasks { get; set; }

        public Tasks ScopeTasks { get; set; }

        public LightProjectProxy(Guid lightProjectID)
        {
            _lightProjectID = lightProjectID;
        }

        public string ProjectName { get; set; }

        public string ProjectReference { get; set; }

        public string Manufacturer { get; set; }

        public string ProjectCategory { get; set; }

        public string Description { get; set; }

        public string Responsible { get; set; }

        public string Status { get; set; }

        public bool Completed { get; set; }

        public string CompletedDate { get; set; }

        public string CreatedDate { get; set; }

        public int NumberOfCalculations { get; set; }

        public string Department { get; set; }
      
        /// <summary>
        /// On first read, finds the project task whose OID equals LightProjectID and wraps it with
        /// its scope, querying in a new transaction only for collections not already cached. Any
        /// exception is swallowed and the result stays null; a null result is retried on the next
        /// read. The setter lets a caller supply the project directly.
        /// </summary>
        public LightProject RealLightProject
        {
            get
            {
                if (_realLightProject == null)
                {
                    try
                    {
                        BiznissTransaction bt = new BiznissTransaction();
                        ITaskFinder taskfinder = (ITaskFinder) bt.Finder("ITaskFinder");
                        Protocol protocol = Protocol.GetProtocol("Project", bt.UnitOfWork);

                        Dictionary<Guid, ITask> projectTasks = PorjectTasks ?? taskfinder.Find(protocol);

                        Protocol protocol2 = Protocol.GetProtocol("Scope", bt.UnitOfWork);
                        Tasks scopeTasks = ScopeTasks ?? taskfinder.Find(protocol2);
                        foreach (ITask task in projectTasks.Values)
                        {
                            if (task.Oid == _lightProjectID)
                            {
                                _realLightProject = new LightProject(new Project(task), scopeTasks);
                            }
                        }
                    }
                    catch{}
                }
                return _realLightProject;
            }
            set { _realLightProject = value; }
        }

        public Guid LightProjectID
        {
            get { return _lightProjectID; }
        }
    }

    public class LightProjectsProxy : List<LightProjectProxy>
    {
        /// <summary>
        /// Linear scan returning the first proxy with the given OID, or null.
        /// </summary>
        public LightProjectProxy Find(Guid oid)
        {
            foreach (LightProjectProxy project in this)
            {
                if (oid == project.LightProjectID)
                {
                    return project;
                }
            }
            return null;
        }
    }
}
