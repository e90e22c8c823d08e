/*
 * Represents a project stored in the SQLite database and exposes it through the light-project,
 * proxy and full-project interfaces, all backed by this one object. Each project owns a scope, a
 * tree object holding the job title and job information. That scope is built from database rows,
 * taken from a caller, or created fresh when no row exists. GetAllProjects loads every project in
 * one pass, reading departments, employees, manufacturers and scope texts into dictionaries first
 * so each project row is filled from memory. AddProject and DeleteProject leave the list given to
 * them unchanged and return a new Projects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public partial class ProjectObject : SimpleNotifyPropertyChangeBase, ILightProject, ILightProjectProxy, IProject
    {
        /// <summary>
        /// Dates are kept as strings in this format; an open project's completion date is
        /// DateTime.MaxValue, written as 9999-12-31 23:59:59.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private IScope _scope;
        private Guid _scopeId;
        private string _projectName;
        private string _projectReference;
        private string _projectCategory;
        private string _description;
        private string _responsible;
        private string _createdDate;
        private string _completedDate;
        private string _department;

        /// <summary>
        /// Used for a brand-new project. It gets a new OID, a scope not yet tied to a tree object,
        /// the current time as creation date, the logged-on user as responsible and that user's
        /// department.
        /// </summary>
        public ProjectObject()
        {
            OID = Guid.NewGuid();
            // Guid.Empty makes Scope.CreateScope build a scope with a new random OID whose parent
            // is this project.
            _scope = CreateScope(Guid.Empty);
            ScopeElm = null;
            CreatedDate = DateTime.Now.ToString(DateFormat);
            CompletedDate = DateTime.MaxValue.ToString(DateFormat);
            Responsible = Utility.LogonUser.Signature;
            var employee = new Employee(Responsible);
            this.Department = employee.Department.ShortName;
        }

        /// <summary>
        /// For an existing project: InitScope reads the scope from the database by this OID.
        /// </summary>
        public ProjectObject(Guid oid)
        {
            OID = oid;
            InitScope();
        }

        /// <summary>
        /// Takes a ready scope and queries nothing; GetAllProjects uses this to avoid a query per
        /// project.
        /// </summary>
        public ProjectObject(Guid oid, IScope scope)
        {
            OID = oid;
            _scope = scope;
        }

        public IProject Project
        {
            get
            {
                return this;
            }
        }

        public IScope Scope
        {
            get
            {
                return _scope;
            }
        }

        public XmlElement ScopeElm { get; private set; }

        public string ProjectName
        {
            get => _projectName;
            set => SetValue(ref _projectName, value);
        }

        public string ProjectReference
        {
            get => _projectReference;
            set => SetValue(ref _projectReference, value);
        }

        /// <summary>
        /// Stored as a Manufacturer object looked up by name; the getter gives null when none is
        /// set.
        /// </summary>
        public string Manufacturer
        {
            get
            {
                return ManufacturerObject?.Name;
            }
            set
            {
                ManufacturerObject = GALDALOR.NMCP.WorkflowManager.Sqlite.Manufacturer.GetManufactureByName(value);
                OnPropertyChanged("Manufacturer");
            }
        }

        public string ProjectCategory
        {
            get => _projectCategory;
            set => SetValue(ref _projectCategory, value);
        }

        public string Description
        {
            get => _description;
            set => SetValue(ref _description, value);
        }

        public string Responsible
        {
            get => _responsible;
            set => SetValue(ref _responsible, value);
        }

        /// <summary>
        /// Derived from IsHistoric. The setter treats only "Completed", in any letter case, as
        /// historic and any other text as ongoing, without touching CompletedDate.
        /// </summary>
        public string Status
        {
            get
            {
                return IsHistoric ? "Completed" : "Ongoing";
            }
            set
            {
                IsHistoric = value.Equals("Completed", StringComparison.OrdinalIgnoreCase);
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Unlike Status, setting this also stamps CompletedDate: the current time when true, the
        /// MaxValue date when false.
        /// </summary>
        public bool Completed
        {
            get
            {
                return IsHistoric;
            }
            set
            {
                IsHistoric = value;
                CompletedDate = value ? DateTime.Now.ToString(DateFormat) : DateTime.MaxValue.ToString(DateFormat);
                OnPropertyChanged("Status");
            }
        }

        public string CreatedDate
        {
            get => _createdDate;
            set => SetValue(ref _createdDate, value);
        }

        public string CompletedDate
        {
            get => _completedDate;
            set => SetValue(ref _completedDate, value);
        }

        public Guid OID { get; private set; }

        /// <summary>
        /// Folder and FolderDescription are aliases for ProjectName and Description, so they share
        /// their stored values and change notifications.
        /// </summary>
        public string Folder
        {
            get
            {
                return ProjectName;
            }
            set
            {
                ProjectName = value;
            }
        }

        public string FolderDescription
        {
            get
            {
                return Description;
            }
            set
            {
                Description = value;
            }
        }

        public bool IsHistoric { get; set; }

        public string ProjectNumber { get; set; }

        public string YardName { get; set; }

        public string YardNumber { get; set; }

        /// <summary>
        /// False when there is no scope.
        /// </summary>
        public bool IsOwner(IDrawing drawing)
        {
            return Scope != null && Scope.Drawings.Contains(drawing);
        }

        public void Detach(IDrawing drawing)
        {
            Scope?.DeleteDrawing(drawing);
        }

        public void Attach(IDrawing drawing)
        {
            Scope?.Drawings.Add(drawing);
        }

        public int NumberOfCalculations { get; set; }

        public string Department
        {
            get => _department;
            set => SetValue(ref _department, value);
        }

        /// <summary>
        /// Reading returns this object. Assigning copies the other project's fields onto this one
        /// and keeps this object's OID and scope.
        /// </summary>
        public ILightProject RealLightProject
        {
            get
            {
                return this;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                try
                {
                    ProjectName = value.ProjectName;
                    ProjectReference = value.ProjectReference;
                    ProjectCategory = value.ProjectCategory;
                    NumberOfCalculations = value.NumberOfCalculations;
                    // Completed runs before CompletedDate, so the date it stamps is replaced by
                    // the source's own value. Status then sets IsHistoric once more from the
                    // source's text.
                    Completed = value.Completed;
                    CompletedDate = value.CompletedDate;
                    CreatedDate = value.CreatedDate;
                    Responsible = value.Responsible;
                    this.Department = value.Department;
                    this.Manufacturer = value.Manufacturer;
                    Status = value.Status;
                    Description = value.Description;
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so fields copied before the failure
                    // keep their new values.
                    new Logger().Error(typeof(ProjectObject), "Failed to set RealProject property.", ex);
                }
            }
        }

        public Guid LightProjectID
        {
            get
            {
                return OID;
            }
        }

        /// <summary>
        /// Id of the tree object behind the scope; in this code only GetAllProjects assigns it.
        /// </summary>
        public Guid ScopeOID
        {
            get
            {
                return _scopeId;
            }
            internal set
            {
                _scopeId = value;
            }
        }

        /// <summary>
        /// Projects of this type always report that they are online.
        /// </summary>
        public bool Offline
        {
            get
            {
                return false;
            }
        }

        internal Manufacturer ManufacturerObject { get; set; }

        /// <summary>
        /// Runs five queries. Departments, employees, manufacturers and scope texts are cached in
        /// dictionaries, then each project row is built from those caches.
        /// </summary>
        public static Projects GetAllProjects()
        {
            var projects = new Projects();
            var manufacturers = new Dictionary<Guid, Manufacturer>();
            var employeeDepartments = new Dictionary<string, (string, IDepartment)>();
            var departments = new Dictionary<string, IDepartment>();
            var scopeTexts = new Dictionary<Guid, (string, string)>();

            using (var dataTable = SqliteDataAccess.ExecuteTable("SELECT * FROM Department;", null, Array.Empty<SQLiteParameter>()))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var shortName = row["ShortName"]?.ToString() ?? string.Empty;
                    var longName = row["LongName"]?.ToString() ?? string.Empty;
                    if (!string.IsNullOrEmpty(shortName))
                    {
                        // A later row with the same short name replaces an earlier one.
                        departments[shortName] = new Department(longName, shortName);
                    }
                }
            }

            using (var dataTable = SqliteDataAccess.ExecuteTable("SELECT * FROM Employee;", null, Array.Empty<SQLiteParameter>()))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var signature = row["Signature"]?.ToString() ?? string.Empty;
                    var departmentName = row["DEPARTMENT"]?.ToString() ?? string.Empty;
                    IDepartment department;
                    IDepartment knownDepartment;
                    // An employee's department comes from the cache first, then from
                    // Department.Find; an employee with no department gets an empty Department.
                    if (!string.IsNullOrEmpty(departmentName) && departments.TryGetValue(departmentName, out knownDepartment))
                    {
                        department = knownDepartment;
                    }
                    else if (!string.IsNullOrEmpty(departmentName))
                    {
                        department = GALDALOR.NMCP.WorkflowManager.Sqlite.Department.Find(departmentName);
                    }
                    else
                    {
                        department = new Department();
                    }

                    if (!string.IsNullOrEmpty(signature))
                    {
                        // Signatures are stored upper-case so the lookup below ignores case; for
                        // example, a Responsible of abc finds the entry stored under ABC.
                        employeeDepartments[signature.ToUpper()] = (department?.ShortName ?? string.Empty, department);
                    }
                }
            }

            using (var dataTable = SqliteDataAccess.ExecuteTable("SELECT OID, Name FROM Manufacturer;", null, Array.Empty<SQLiteParameter>()))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var oid = row["OID"]?.ToString();
                    var name = row["Name"]?.ToString() ?? string.Empty;
                    if (!string.IsNullOrEmpty(oid))
                    {
                        var id = Guid.Parse(oid);
                        manufacturers[id] = new Manufacturer(id) { Name = name };
                    }
                }
            }

            // Only JobTitle and JobInformation are kept per tree object. A tree object without a
            // Scope row gets empty strings, since the LEFT JOIN yields DBNull and its ToString is
            // empty.
            using (var dataTable = SqliteDataAccess.ExecuteTable("SELECT tree.OID AS OID, tree.Path AS Path, tree.Type AS TypeID, nt.Type AS NodeType, s.JobTitle AS JobTitle, s.JobInformation AS JobInformation FROM TreeObject AS tree LEFT JOIN NodeType AS nt ON tree.Type = nt.OID LEFT JOIN Scope AS s ON tree.OID = s.TreeObjectID;", null, Array.Empty<SQLiteParameter>()))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var oid = row["OID"]?.ToString();
                    var jobTitle = row["JobTitle"]?.ToString() ?? string.Empty;
                    var jobInformation = row["JobInformation"]?.ToString() ?? string.Empty;
                    if (!string.IsNullOrEmpty(oid))
                    {
                        scopeTexts[Guid.Parse(oid)] = (jobTitle, jobInformation);
                    }
                }
            }

            using (var dataTable = SqliteDataAccess.ExecuteTable("SELECT p.OID AS OID, p.TreeObjectID AS TreeObjectID, p.Folder AS Folder, p.CreatedDate AS CreatedDate, p.Description AS Description, p.IsHistorical AS IsHistorical, p.CompletedDate AS CompletedDate, p.Reference AS Reference, p.Category AS Category, p.Responsible AS Responsible, p.Parent AS Parent, m.Name AS ManufacturerName, m.OID AS Manufacturer FROM Project AS p LEFT JOIN Manufacturer AS m ON p.Manufacturer = m.OID;", null, Array.Empty<SQLiteParameter>()))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var projectId = Guid.Parse(row["OID"].ToString());
                    var treeObjectId = Guid.Parse(row["TreeObjectID"].ToString());

                    IScope scope;
                    (string, string) texts;
                    if (scopeTexts.TryGetValue(treeObjectId, out texts))
                    {
                        // The internal constructor takes the cached texts instead of querying the
                        // tree object again.
                        scope = new Scope(treeObjectId, null, texts.Item1, texts.Item2);
                    }
                    else
                    {
                        // With no tree row, the job title falls back to the logged-on user's
                        // signature.
                        scope = new Scope(treeObjectId, null, Utility.LogonUser.Signature, string.Empty);
                    }

                    var project = new ProjectObject(projectId, scope);
                    var concreteScope = scope as Scope;
                    if (concreteScope != null && concreteScope.ParentProject == null)
                    {
                        // ParentProject has a private setter, so reflection links the scope back
                        // to the project created just above.
                        typeof(Scope).GetProperty("ParentProject").SetValue(scope, project);
                    }

                    project.Folder = row["Folder"].ToString();
                    // An empty column arrives as DBNull, whose ToString is an empty string, so
                    // these fields end up empty.
                    project.CreatedDate = row["CreatedDate"] == null ? string.Empty : row["CreatedDate"].ToString();
                    project.Description = row["Description"] == null ? string.Empty : row["Description"].ToString();
                    // A null column is read as not historic.
                    project.IsHistoric = row["IsHistorical"] != null && row["IsHistorical"] != DBNull.Value && int.Parse(row["IsHistorical"].ToString()) == 1;
                    project.CompletedDate = row["CompletedDate"] == null ? string.Empty : row["CompletedDate"].ToString();
                    project.ProjectReference = row["Reference"] == null ? string.Empty : row["Reference"].ToString();
                    project.ProjectCategory = row["Category"] == null ? string.Empty : row["Category"].ToString();
                    project.Responsible = row["Responsible"] == null ? string.Empty : row["Responsible"].ToString();

                    var manufacturerId = row["Manufacturer"] == null ? string.Empty : row["Manufacturer"].ToString();
                    if (!string.IsNullOrEmpty(manufacturerId))
                    {
                        var id = Guid.Parse(manufacturerId);
                        Manufacturer manufacturer;
                        // A manufacturer id missing from the cache still gets a Manufacturer
                        // object holding only that id.
                        project.ManufacturerObject = manufacturers.TryGetValue(id, out manufacturer) ? manufacturer : new Manufacturer(id);
                    }

                    (string, IDepartment) employeeDepartment;
                    // Department follows the responsible person: the cached employee first, then
                    // an Employee lookup, otherwise empty.
                    if (!string.IsNullOrEmpty(project.Responsible) && employeeDepartments.TryGetValue(project.Responsible.ToUpper(), out employeeDepartment))
                    {
                        project.Department = employeeDepartment.Item1;
                    }
                    else if (!string.IsNullOrEmpty(project.Responsible))
                    {
                        var employee = new Employee(project.Responsible);
                        project.Department = employee.Department.ShortName;
                    }
                    else
                    {
                        project.Department = string.Empty;
                    }

                    // ScopeOID comes from the tree object id the scope was built on.
                    project.ScopeOID = treeObjectId;
                    projects.Add(project);
                }
            }

            return projects;
        }

        /// <summary>
        /// Returns a new list with every entry sharing the proxy's id dropped and the proxy
        /// appended. An existing project is therefore replaced and moved to the end, and a new one
        /// is simply added.
        /// </summary>
        public static Projects AddProject(Projects proxies, ILightProjectProxy proxy)
        {
            var result = new Projects();
            foreach (ProjectObject project in proxies)
            {
                if (project.LightProjectID != proxy.LightProjectID)
                {
                    result.Add(project);
                }
            }
            result.Add(proxy);
            return result;
        }

        /// <summary>
        /// Returns a new list without the entries whose id matches the proxy's; no database row is
        /// touched.
        /// </summary>
        public static Projects DeleteProject(Projects proxies, ILightProjectProxy proxy)
        {
            var result = new Projects();
            foreach (ProjectObject project in proxies)
            {
                if (project.LightProjectID != proxy.LightProjectID)
                {
                    result.Add(project);
                }
            }
            return result;
        }

        public void Delete()
        {
        }

        /// <summary>
        /// Rebuilds only the scope from the database; the other properties keep their values.
        /// </summary>
        public void RefreshDataBase()
        {
            InitScope();
        }

        public void Reload()
        {
        }

        /// <summary>
        /// Covers three cases. Project and tree rows found gives a scope with the stored texts. A
        /// project row without a tree row gives a scope for that tree id, titled with the user's
        /// signature. Without a single project row, the project gets a fresh scope with a random
        /// id.
        /// </summary>
        private void InitScope()
        {
            var values = new Dictionary<string, object>()
            {
                {"@OID", OID.ToString()}
            };
            using (var dataTable = SqliteDataAccess.ExecuteTable("SELECT OID, TreeObjectID, Folder, CreatedDate, Description, IsHistorical, CompletedDate, Reference, Manufacturer, Category, Responsible, Parent FROM Project WHERE OID = @OID;", null, values))
            {
                // Zero or several rows for the OID fall through to the fresh scope below.
                if (dataTable.Rows.Count == 1)
                {
                    var treeObjectId = dataTable.Rows[0]["TreeObjectID"].ToString();
                    var treeValues = new Dictionary<string, object>()
                    {
                        {"@OID", treeObjectId}
                    };
                    using (var treeTable = SqliteDataAccess.ExecuteTable("SELECT tree.OID AS OID, tree.Path AS Path, tree.Type AS TypeID, nt.Type AS NodeType, s.JobTitle AS JobTitle, s.JobInformation AS JobInformation FROM TreeObject AS tree LEFT JOIN NodeType AS nt ON tree.Type = nt.OID LEFT JOIN Scope AS s ON tree.OID = s.TreeObjectID WHERE tree.OID = @OID;", null, treeValues))
                    {
                        if (treeTable.Rows.Count >= 1)
                        {
                            var jobTitle = treeTable.Rows[0]["JobTitle"].ToString();
                            var jobInformation = treeTable.Rows[0]["JobInformation"].ToString();
                            // A non-empty tree id makes Scope.CreateScope call the loading
                            // constructor; its texts are then overwritten with the values read
                            // here.
                            _scope = GALDALOR.NMCP.WorkflowManager.Sqlite.Scope.CreateScope(this, jobTitle, jobInformation, new Guid(treeObjectId));
                            return;
                        }

                        _scope = CreateScope(new Guid(treeObjectId));
                        return;
                    }
                }

                _scope = CreateScope(Guid.Empty);
            }
        }

        /// <summary>
        /// The default scope text is the logged-on user's signature as title, with empty job
        /// information.
        /// </summary>
        private IScope CreateScope(Guid guid)
        {
            return GALDALOR.NMCP.WorkflowManager.Sqlite.Scope.CreateScope(this, Utility.LogonUser.Signature, string.Empty, guid);
        }
    }
}
