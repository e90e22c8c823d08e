/*
 * Loads workflow jobs, filters them and wraps each kept job in an object for display. Worklist
 * gets its workflow facade from ClientCommon.ResolveClientFacade on first use and keeps it. The
 * proxy loader reads rows from the "NMWM_GetProjectInfo" stored procedure into flat
 * WorkflowProjectProxy records. The two GetAllWorkflowProjects overloads walk the
 * CProjectInfoTable returned by GetAllProcesses and wrap each kept row in a WorkflowProject. Every
 * loader also returns the distinct project IDs it saw, including rows it filtered out. A proxy
 * builds its full WorkflowProject only when RealWorkflowProject is first read, by scanning the
 * process table again for a matching project ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Workflow;
using static GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    /// <summary>
    /// Each instance caches its own facade. The desktop controller given at construction is passed
    /// to the facade resolver and to CreateNewWindow.
    /// </summary>
    public class Worklist
    {
        /// <summary>
        /// Null until ClientFacade is first read. It is passed by ref, so the resolver can store
        /// the facade here for later reads.
        /// </summary>
        private IWorkflow _facade;
        /// <summary>
        /// Static, so all Worklist instances share one switch. BxLog receives it with every logged
        /// exception, and the switch named here controls that logging.
        /// </summary>
        private static readonly TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.NMCP.WorkflowManager.BL", "Worklist");
        private readonly IDesktopController _desktopController;

        /// <summary>
        /// Leaves _desktopController null. ClientFacade then passes null to the resolver, and
        /// OpenWorkflowProcessExplorer calls CreateNewWindow on this null field.
        /// </summary>
        public Worklist()
        {
        }

        public Worklist(IDesktopController desktopController)
        {
            _desktopController = desktopController;
        }

        public IWorkflow ClientFacade //Lazy object creation of _facade
        {
            get { return ClientCommon.ResolveClientFacade(ref _facade, _desktopController); }
        }

        protected IWorkflowQueries ClientQueryFacade
        {
            // An 'as' cast, so this is null when the facade does not implement IWorkflowQueries.
            // Callers must check for that.
            get { return ClientFacade as IWorkflowQueries; }
        }

        /// <summary>
        /// Adds the given employee to the Workflow worklist.
        /// </summary>
        public void AddUserToWorkflow(Employee employee)
        {
            try
            {
                // The returned worklist is discarded. Only the call itself, and whether it throws,
                // matters here.
                ClientFacade.GetWorklistForResponsible(employee.FullName, employee.Signature, true, false);
            }
            catch (Exception e)
            {
                const string prefix = "GALDALOR.NMCP.WorkflowManager.BL.Worklist";
                // The exception is logged and swallowed, so the caller gets no sign that adding
                // the user failed.
                BxLog.LogException(prefix, "Unable to add user to Workflow's worklist", e, Environment.UserName, _traceSwitch, true);
            }
        }

        /// <summary>
        /// Log source for every method below. AddUserToWorkflow uses a local constant with the same
        /// text.
        /// </summary>
        private const string _prefix = "GALDALOR.NMCP.WorkflowManager.BL.Worklist";

        /// <summary>
        /// Reads job rows from the stored procedure. Columns are used as: 0 project ID, 1 job, 2
        /// responsible id, 4 status, 5 template active, 6 is template, 7 created, 8 completed, 9
        /// template name, 10 responsible name. Returns null if the worker is cancelled. On any
        /// exception it returns the jobs collected so far.
        /// </summary>
        public BindingList<WorkflowProjectProxy> GetAllWorkflowProjectsProxy(BackgroundWorker bgw, bool logonUserOnly, bool onlyCompleted, bool includeAllJobs, string departmentFilter, string projectIDFilter, out List<string> projectIDs)
        {
            // Assigned before the try, so the out parameter is set even when cancellation or an
            // exception ends the method early.
            projectIDs = new List<string>();
            var projectList = new BindingList<WorkflowProjectProxy>();
            try
            {
                BiznissTransaction bs = new BiznissTransaction();
                // The while loop below has no braces and is the body of both using statements, so
                // the connection and reader stay open for the whole scan. The loop also stops at
                // the first row whose column 0 is null, even if more rows follow.
                using (IDbConnection con = bs.UnitOfWork.MapperRegistry.GetDbConnection())
                using (var dr = bs.UnitOfWork.GetReader(con, "NMWM_GetProjectInfo"))

                while (dr.Read() && !dr.IsDBNull(0))
                {
                    // A row is kept only if all three flags stay true. AddJob covers template and
                    // state, bProjectIDs covers the project ID filter, and AND covers the user or
                    // department filter.
                    bool AddJob = true, bProjectIDs = true, AND = true;

                    // Returns null rather than the partial list, so callers must handle null. The
                    // using blocks still close the reader and connection.
                    if (bgw.CancellationPending) return null;

                    // IDs are recorded before any filtering. The list therefore holds each
                    // distinct ID once, in first-seen order, including templates and rows dropped
                    // below.
                    if (!projectIDs.Contains(dr.GetString(0)))
                        projectIDs.Add(dr.GetString(0));

                    // Rows that are templates (column 6) or whose template is inactive (column 5
                    // false) are never shown.
                    if (dr.GetBoolean(6)) AddJob = false;
                    if (!dr.GetBoolean(5)) AddJob = false;

                    // When includeAllJobs is false, the state filter works like this. With
                    // onlyCompleted true, only rows whose status equals the enum name "Completed"
                    // are kept. With onlyCompleted false, "Completed" rows and rows with an empty
                    // status are dropped. So a "Running" row passes and an empty-status row does
                    // not.
                    if (!includeAllJobs)
                    {
                        if (dr.GetString(4) == ExecutionStateEnum.Completed.ToString())
                        {
                            if (!onlyCompleted) AddJob = false;
                        }
                        else
                        {
                            if (onlyCompleted) AddJob = false;
                            if (!onlyCompleted && dr.GetString(4) == string.Empty) AddJob = false;
                        }
                    }

                    // Compares the Windows user name with the responsible id in column 2, ignoring
                    // case through ToUpper.
                    if (logonUserOnly && Environment.UserName.ToUpper() != dr.GetString(2).ToUpper())
                        AND = false;

                    // "All" or an empty string means no project filter. Otherwise only the exact
                    // ID passes, ignoring case. Template rows are exempt here, but AddJob already
                    // drops them.
                    if (projectIDFilter != "All" && projectIDFilter != "" && !string.Equals(projectIDFilter, dr.GetString(0), StringComparison.OrdinalIgnoreCase) && !dr.GetBoolean(6))
                        bProjectIDs = false;

                    // Set department filter switch, used further below
                    bool departmentFilterBool = false;
                    // Only the exact text "My own unit" turns the department filter on. Any other
                    // value leaves rows unrestricted by department.
                    if (departmentFilter == "My own unit")
                        departmentFilterBool = true;

                    // Get department shortName for Responsible user
                    string depShortName = string.Empty;
                    string depLongName = string.Empty;
                    // UserDepartmentName maps a responsible id to an array with the short name at
                    // index 0 and the long name at index 1. A null map or a missing key leaves
                    // both names empty.
                    if (Utilities.UserDepartmentName != null)
                    {
                        depShortName = Utilities.UserDepartmentName.ContainsKey(dr.GetString(2)) ? Utilities.UserDepartmentName[dr.GetString(2)][0] : string.Empty;
                        depLongName = Utilities.UserDepartmentName.ContainsKey(dr.GetString(2)) ? Utilities.UserDepartmentName[dr.GetString(2)][1] : string.Empty;
                    }
                    // Prefers the short name. For example, short "" and long "Hull" gives "Hull".
                    string responsibleDepartmentName = depShortName == string.Empty ? depLongName : depShortName;

                    // Setting AND for 'My own unit' , where In case of no logonOnlyUser, selected reponsible user will determine of whos department jobs will be shown.
                    if (departmentFilterBool && !logonUserOnly && !dr.GetBoolean(6))
                    {
                        // With a LogonUser the row starts excluded and is only re-admitted by a
                        // match below. With no LogonUser, AND stays true, so every job passes.
                        AND = Utilities.LogonUser == null;

                        // If no Logon user then everybody in programmer role -> see all worklists/departments 
                        if (Utilities.LogonUser != null)
                        {
                            // If logonUserOnly is true, this whole block is skipped and only the
                            // user-name check above applies. If DepartmentLogonUser is set but the
                            // row's responsible id is empty, neither branch runs and the row stays
                            // excluded.
                            if (Utilities.DepartmentLogonUser == null)// The connected user on his own worklist -> DepartmentLogonUser not set when choosing 'My own unit'.
                            {
                                // Compare responsible id from current row with selected Logon user id.
                                AND = string.Equals(dr.GetString(2), Utilities.LogonUser.Signature, StringComparison.OrdinalIgnoreCase);
                            }
                            else if (dr.GetString(2) != string.Empty)
                            {
                                // Compare responsible Department name with selected Logon user department name.
                                AND = string.Equals(depLongName, Utilities.DepartmentLogonUser.LongName, StringComparison.OrdinalIgnoreCase)
                                    || string.Equals(depShortName, Utilities.DepartmentLogonUser.ShortName, StringComparison.OrdinalIgnoreCase);
                            }
                        }
                    }

                    // A kept row becomes a flat proxy. No WorkflowProject is built at this point.
                    if (AddJob && bProjectIDs && AND)
                    {
                        // The controller is passed so that RealWorkflowProject can later resolve a
                        // facade. A null date shows as an empty string, but its sort value is
                        // DateTime.Now, taken per row, so unfinished jobs sort as the current
                        // time.
                        WorkflowProjectProxy wfProject = new WorkflowProjectProxy(_desktopController)
                        {
                            CompletedDate = dr.IsDBNull(8) ? string.Empty : dr.GetDateTime(8).ToString(CultureInfo.CurrentCulture),
                            CompletedDateSort = dr.IsDBNull(8) ? DateTime.Now : dr.GetDateTime(8),
                            CreatedDate = dr.IsDBNull(7) ? string.Empty : dr.GetDateTime(7).ToString(CultureInfo.CurrentCulture),
                            CreatedDateSort = dr.IsDBNull(7) ? DateTime.Now : dr.GetDateTime(7),
                            Department = responsibleDepartmentName,
                            Job = dr.GetString(1),
                            Responsible = dr.GetString(10),
                            Status = (dr.GetString(4) != String.Empty ? dr.GetString(4) : "Not started"),
                            TemplateUsed = dr.GetString(9),
                            ProjectID = dr.GetString(0)
                        };

                        projectList.Add(wfProject);

                        // Sends percentage 0 and a running count as the user state.
                        // BackgroundWorker throws if WorkerReportsProgress is false, and that
                        // exception lands in the catch below.
                        bgw.ReportProgress(0, projectList.Count + " jobs loaded...");
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure from the connection, the reader or the progress report is logged.
                // The list built so far is still returned.
                BxLog.LogException(_prefix, "Unable to get  workflow projects", e,Environment.UserName, _traceSwitch, true);
            }
            return projectList;
        }

        /// <summary>
        /// Applies the same state, template, user and project ID rules as the proxy loader to the
        /// in-memory process table. For the department filter, it looks up the current Windows user
        /// through Employee.Find instead of using Utilities.LogonUser. There is no try/catch, so
        /// exceptions reach the caller. Returns null if the worker is cancelled.
        /// </summary>
        public BindingList<WorkflowProject> GetAllWorkflowProjects(BackgroundWorker bgw, bool logonUserOnly, bool onlyCompleted, bool includeAllJobs, string departmentFilter,string projectIDFilter, out List<string> projectIDs)
        {
            projectIDs = new List<string>();

            var projectList = new BindingList<WorkflowProject>();

            // GetAllProcesses is called once for the loop, and the full table is iterated.
            foreach (CProjectInfo projectInfoRow in ClientFacade.GetAllProcesses().CProjectInfoTable)
            {
                bool AddJob = true, bProjectIDs = true, AND = true;

                if (bgw.CancellationPending) return null;

                if (!projectIDs.Contains(projectInfoRow.mId))
                    projectIDs.Add(projectInfoRow.mId);

                if (projectInfoRow.mIsTemplate) AddJob = false;
                if (!projectInfoRow.mTemplateActive) AddJob = false;

                if (!includeAllJobs)
                {
                    if (projectInfoRow.mStatus == ExecutionStateEnum.Completed.ToString())
                    {
                        if (!onlyCompleted) AddJob = false;
                    }
                    else
                    {
                        if (onlyCompleted) AddJob = false;
                        if (!onlyCompleted && projectInfoRow.mStatus == "") AddJob = false;
                    }
                }

                if (logonUserOnly && Environment.UserName.ToUpper() != projectInfoRow.mResponsibleId.ToUpper())
                    AND = false;

                if (projectIDFilter != "All" && projectIDFilter != "" && !string.Equals(projectIDFilter, projectInfoRow.mId, StringComparison.OrdinalIgnoreCase) && !projectInfoRow.mIsTemplate)
                    bProjectIDs = false;

                // Set department filter switch, used further below
                bool departmentFilterBool = false;
                if (departmentFilter == "My own unit")
                    departmentFilterBool = true;

                // Setting AND for 'My own unit' , where In case of no logonOnlyUser, selected reponsible user will determine of who's department jobs will be shown.
                if (departmentFilterBool && !logonUserOnly && !projectInfoRow.mIsTemplate)
                {
                    // The row starts excluded and is re-admitted only by a match. If the current
                    // user is not found, every non-template row is dropped. If the responsible
                    // user is not found or has no department, the row also stays excluded.
                    AND = false;

                    var currEmployee = Employee.Find(Environment.UserName);
                    if (currEmployee != null)
                    {
                        // If no Logon user then everybody in programmer role -> see all worklists/departments 
                        var myDepartment = currEmployee.Department;
                        if (myDepartment == null)
                        {
                            // Compare responsible id from current row with selected Logon user id.
                            AND = string.Equals(projectInfoRow.mResponsibleId, currEmployee.Signature, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            // Get department name from shortName/longName
                            var responsibleUser = Employee.Find(projectInfoRow.mResponsibleId);
                            if (responsibleUser != null)
                            {
                                var responsibleDepartment = responsibleUser.Department;
                                if (responsibleDepartment != null)
                                {
                                    // Compare responsible Department name with selected Logon user department name.
                                    if (!string.Equals(responsibleDepartment.LongName, myDepartment.LongName, StringComparison.OrdinalIgnoreCase)
                                         && !string.Equals(responsibleDepartment.ShortName, myDepartment.ShortName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        AND = false;
                                    }
                                    else
                                    {
                                        AND = true;
                                    }
                                }
                            }
                        }
                    }
                }

                if (AddJob && bProjectIDs && AND)
                {
                    // Each kept row builds a WorkflowProject, which also constructs a Project from
                    // the row's external OID.
                    projectList.Add(new WorkflowProject(projectInfoRow));
                    bgw.ReportProgress(0, projectList.Count + " jobs loaded...");
                }
            }
            return projectList;
        }

        /// <summary>
        /// Same filtering as the worker overload, but with no cancellation or progress reporting.
        /// It never returns null, and exceptions reach the caller.
        /// </summary>
        public BindingList<WorkflowProject> GetAllWorkflowProjects(bool logonUserOnly, bool onlyCompleted, bool includeAllJobs, string departmentFilter,string projectIDFilter, out List<string> projectIDs)
        {
            projectIDs = new List<string>();

            var projectList = new BindingList<WorkflowProject>();

            foreach (var projectInfoRow in ClientFacade.GetAllProcesses().CProjectInfoTable)
            {
                bool AddJob = true, bProjectIDs = true, AND = true;

                if (!projectIDs.Contains(projectInfoRow.mId))
                    projectIDs.Add(projectInfoRow.mId);

                if (projectInfoRow.mIsTemplate) AddJob = false;
                if (!projectInfoRow.mTemplateActive) AddJob = false;

                if (!includeAllJobs)
                {
                    if (projectInfoRow.mStatus == ExecutionStateEnum.Completed.ToString())
                    {
                        if (!onlyCompleted) AddJob = false;
                    }
                    else
                    {
                        if (onlyCompleted) AddJob = false;
                        if (!onlyCompleted && projectInfoRow.mStatus == "") AddJob = false;
                    }
                }

                if (logonUserOnly && Environment.UserName.ToUpper() != projectInfoRow.mResponsibleId.ToUpper())
                    AND = false;

                if (projectIDFilter != "All" && projectIDFilter != "" && !string.Equals(projectIDFilter, projectInfoRow.mId, StringComparison.OrdinalIgnoreCase) && !projectInfoRow.mIsTemplate)
                    bProjectIDs = false;

                // Set department filter switch, used further below
                var departmentFilterBool = false;
                if (departmentFilter == "My own unit")
                    departmentFilterBool = true;

                // Setting AND for 'My own unit' , where In case of no logonOnlyUser, selected reponsible user will determine of who's department jobs will be shown.
                if (departmentFilterBool && !logonUserOnly && !projectInfoRow.mIsTemplate)
                {
                    // Same department rules as the worker overload. A row is re-admitted only when
                    // the current user is found and either the signature or a department name
                    // matches.
                    AND = false;

                    var loggedInEmployee = Employee.Find(Environment.UserName);
                    if (loggedInEmployee != null)
                    {
                        // If no Logon user then everybody in programmer role -> see all worklists/departments 
                        var loggedInEmployeesDepartment = loggedInEmployee.Department;
                        if (loggedInEmployeesDepartment == null)
                        {
                            // Compare responsible id from current row with signature of logged-in employee.
                            AND = string.Equals(projectInfoRow.mResponsibleId, loggedInEmployee.Signature, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            // Get department name from shortName/longName
                            var responsibleUser = Employee.Find(projectInfoRow.mResponsibleId);
                            if (responsibleUser != null)
                            {
                                var responsibleEmployeesDepartment = responsibleUser.Department;
                                if (responsibleEmployeesDepartment != null)
                                {
                                    // Compare responsible Department name with selected Logon user department name.
                                    if (!string.Equals(responsibleEmployeesDepartment.LongName, loggedInEmployeesDepartment.LongName, StringComparison.OrdinalIgnoreCase)
                                        && !string.Equals(responsibleEmployeesDepartment.ShortName, loggedInEmployeesDepartment.ShortName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        AND = false;
                                    }
                                    else
                                    {
                                        AND = true;
                                    }
                                }
                            }
                        }
                    }
                }

                if (AddJob && bProjectIDs && AND)
                {
                    projectList.Add(new WorkflowProject(projectInfoRow));
                }
            }
            return projectList;
        }

        /// <summary>
        /// Opens the execution form, named by its assembly-qualified type string, for the given
        /// root activity OID. The activity alias is passed as the "PLAItemName" context property.
        /// Nothing propagates to the caller.
        /// </summary>
        public void OpenWorkflowProcessExplorer(Guid rootActivityOid, string activityAlias)
        {
            try
            {
                // display the workflow window
                var ctxProperties = new ContextPropertyCollection(1)
                {
                    new ContextProperty("PLAItemName", activityAlias)
                };

                // The bool result is turned into an exception below, so a refused window is logged
                // the same way as a thrown failure.
                bool result = _desktopController.CreateNewWindow("GALDALOR.BRIX.Workflow.Win.ExecutionForm,GALDALOR.BRIX.Components.Win", rootActivityOid, ctxProperties);

                if (!result)
                {
                    throw new Exception("Workflow Explorer cannot be opened");
                }
            }
            catch (Exception e)
            {
                BxLog.LogException(_prefix, "Unable to create Workflow Explorer", e, Environment.UserName, _traceSwitch, true);
            }
        }

        /// <summary>
        /// Returns false for null arguments or any exception. It returns true whenever
        /// ReassignActivities does not throw, and the response message from the call is ignored.
        /// </summary>
        public bool ReassignProject(WorkflowProject project, Employee employee)
        {
            if (project == null || employee == null) return false;

            try
            {
                // Fetches a fresh process table and looks the row up by OID. A typed FindBy
                // returns null when there is no match, so the next line would throw and the method
                // returns false.
                var projectInfo = ClientFacade.GetAllProcesses().CProjectInfoTable.FindByC_OID(project.Oid);
                var activitySets = projectInfo.rCActivitySet();
                Guid[] activitySetOids = new Guid[activitySets.Length];

                // Collects the OID of every activity in the project's activity set, so all of them
                // are reassigned in one call.
                for (var i = 0; i < activitySets.Length; i++)
                    activitySetOids[i] = activitySets[i].C_OID;

                // Produces text of the form "Reassigned project from <old responsible> to <new
                // full name> at <formatted now>".
                var statementOfWork = "Reassigned project from " + projectInfo.mResponsibleName + " to " + employee.FullName + " at " + Utilities.FormatToCustomDateTimeString(DateTime.Now);

                String responseMessage;
                ClientFacade.ReassignActivities(activitySetOids, employee.FullName, employee.Signature, statementOfWork, out responseMessage);

                return true;
            }
            catch (Exception e)
            {
                BxLog.LogException(_prefix, "Unable to reassign workflow project", e, Environment.UserName, _traceSwitch, true);
                return false;
            }
        }

    }

    /// <summary>
    /// Wraps one CProjectInfo row. Some properties read the row directly, while Responsible and
    /// Department query Employee on every read, and NumberOfCalculations queries the database once.
    /// </summary>
    public class WorkflowProject
    {
        private readonly CProjectInfo _projectInfo;
        private readonly Project _brumProject;

        /// <summary>
        /// -1 means not yet loaded. NumberOfCalculations sets the field to 0 before querying, so a
        /// failed query is cached as 0 and never retried.
        /// </summary>
        private int _numberofcalculations = -1;

        #region Init

        public WorkflowProject(CProjectInfo projectInfo)
        {
            _projectInfo = projectInfo;
            // The Project is built once here from mExternalOID and is reused by BrumProject,
            // BrumYardName and BrumYardNumber.
            _brumProject = new Project(projectInfo.mExternalOID);
        }

        #endregion

        #region Read Only Properties

        public bool IsCompleted
        {
            get
            {
                // Compares the status string with the exact enum name. A different spelling or
                // casing counts as not completed.
                if (_projectInfo != null && _projectInfo.mStatus == ExecutionStateEnum.Completed.ToString())
                    return true;

                return false;
            }
        }

        public int NumberOfCalculations
        {
            get
            {
                if (_numberofcalculations < 0) // To avoid calculating it several times.
                {
                    _numberofcalculations = 0;
                    try
                    {

                        // Passes the row's target OID (BrumScopeOid) to the
                        // "NMWM_GetCalculationCount" procedure and reads the count from the first
                        // column of the first row.
                        BiznissTransaction bts = new BiznissTransaction();
                        using (IDbConnection con = bts.UnitOfWork.MapperRegistry.GetDbConnection())
                        using (IDataReader dr = bts.UnitOfWork.GetReader(con, "NMWM_GetCalculationCount", BrumScopeOid))
                        {
                            // The result of Read is not checked. Any exception while reading ends
                            // in the catch, which keeps the count at 0.
                            dr.Read();
                            if (!dr.IsDBNull(0)) _numberofcalculations = dr.GetInt32(0);
                        }
                      
                    }
                    catch
                    {
                        //_numberofcalculations could not be read, set to 0 (as it is now)
                    }
                }

                return _numberofcalculations;
            }
        }

        public Guid Oid
        {
            get { return _projectInfo.C_OID; }
        }

        public CProjectInfo ProjectInfo
        {
            get { return _projectInfo; }
        }

        public Project BrumProject
        {
            get { return _brumProject; }
        }

        private Guid BrumScopeOid
        {
            // The scope used for the calculation count query is the row's mTargetOID.
            get { return _projectInfo.mTargetOID; }
        }

        public string BrumYardName
        {
            get
            {
                if (_brumProject == null) return "";
                return _brumProject.YardName;
            }
        }

        public string BrumYardNumber
        {
            get
            {
                if (_brumProject == null) return "";
                return _brumProject.YardNumber;
            }
        }

        /// <summary>
        /// Returns the OID of the first activity in the row's activity set, or Guid.Empty if the
        /// set is empty.
        /// </summary>
        public Guid RootActivityOid
        {
            get
            {
                CActivity[] activity = _projectInfo.rCActivitySet();
                if (activity.Length > 0)
                    return activity[0].C_OID;

                return System.Guid.Empty;
            }
        }

        /// <summary>
        /// Computed exactly like RootActivityOid, so both properties always return the same value.
        /// </summary>
        public Guid ActivityOid
        {
            get
            {
                CActivity[] activity = _projectInfo.rCActivitySet();
                if (activity.Length > 0)
                    return activity[0].C_OID;

                return System.Guid.Empty;
            }
        }
        #endregion

        #region Read Write Properties

        public string Job
        {
            get { return _projectInfo.mName; }
            // Writes through to the wrapped row, so the change is visible to anything else holding
            // the same CProjectInfo.
            set { _projectInfo.mName = value; }
        }

        /// <summary>
        /// The name of the Workflow template used for this project. To see avaliable templates go to 'Manage worklist jobs'
        /// </summary>
        public string TemplateUsed
        {
            get { return _projectInfo.mTemplateName; }
        }

        /// <summary>
        /// Gets the full name of the responsible's employee.
        /// </summary>
        public string Responsible
        {
            get
            {
                // Looks the employee up on every read. An unknown responsible id gives an empty
                // string.
                var employee = Employee.Find(_projectInfo.mResponsibleId);
                if (employee != null) return employee.FullName;
                else return "";
            }
        }

        /// <summary>
        /// Returns the responsible id of the person who is responsible for the project.
        /// </summary>
        public string ResponsibleID
        {
            get { return _projectInfo.mResponsibleId; }
        }

        /// <summary>
        /// Gets the department name(shortname if exist else longname) which the employee belongs to.
        /// </summary>
        public string Department
        {
            get
            {
                return GetDepartmentName();
            }
        }
        /// <summary>
        /// Gets the unique Project ID
        /// </summary>
        public string ProjectID
        {
            get { return _projectInfo.mId; }
        }

        /// <summary>
        /// Gets the created date of the Workflow project in the current culture's format.
        /// </summary>
        public string CreatedDate
        {
            get
            {
                return _projectInfo.mCreatedDate.ToString(CultureInfo.CurrentCulture);
            }
        }

        public DateTime CreatedDateSort
        {
            get
            {
                return _projectInfo.mCreatedDate;
            }
        }

        /// <summary>
        /// Gets the Completed date of the Workflow project in the current culture's format.
        /// </summary>
        public string CompletedDate
        {
            get
            {
                // A null completion date gives an empty string instead of a formatted date.
                if (!_projectInfo.IsmCompletionDateNull())
                    return _projectInfo.mCompletionDate.ToString(CultureInfo.CurrentCulture);

                return "";
            }
        }

        public DateTime CompletedDateSort
        {
            get
            {
                if (!_projectInfo.IsmCompletionDateNull())
                    return _projectInfo.mCompletionDate;

                // Projects not yet completed sort as the current time. The value is taken at each
                // read, so it changes between reads.
                return DateTime.Now;
            }
        }

        /// <summary>
        /// The execution state of the workflow.
        /// </summary>
        public string Status
        {
            get
            {
                // An empty status string is shown as "Not started", matching the proxy loader's
                // rule.
                if (_projectInfo.mStatus != "")
                    return _projectInfo.mStatus;
                else
                    return "Not started";

            }
        }

        #endregion

        #region Help functions

        /// <summary>
        /// Gets the department name(shortname if exist else longname) which the employee belongs to.
        /// </summary>
        private string GetDepartmentName()
        {
            string departmentName = "";
            var responsibleEmployee = Employee.Find(_projectInfo.mResponsibleId);

            if (responsibleEmployee != null)
            {
                var responsibleEmployeesDepartment = responsibleEmployee.Department;
                if (responsibleEmployeesDepartment != null)
                    departmentName = responsibleEmployeesDepartment.ShortName == "" ? responsibleEmployeesDepartment.LongName : responsibleEmployeesDepartment.ShortName;
            }

            return departmentName;
        }
        #endregion
    }

    /// <summary>
    /// A flat record filled by GetAllWorkflowProjectsProxy, whose plain properties can be shown
    /// without loading the full project. RealWorkflowProject builds the full WorkflowProject only
    /// on demand.
    /// </summary>
    public class WorkflowProjectProxy
    {
        #region Init
        // Need this to resolve ClientFacade
        private WorkflowProject _realWorkflowProject;
        private IDesktopController _desktopController;

        public WorkflowProjectProxy(IDesktopController desktopController)
        {
            _desktopController = desktopController;
        }

        /// <summary>
        /// Leaves the controller null, and this null is what RealWorkflowProject then passes to the
        /// facade resolver.
        /// </summary>
        public WorkflowProjectProxy()
        {

        }
        #endregion

        public WorkflowProject RealWorkflowProject
        {
            get
            {
                // Looks the project up by exact, case-sensitive ID equality and keeps the first
                // match. The facade local starts null on every lookup, so it is resolved again
                // each time. If nothing matches, the field stays null and the whole table is
                // fetched again on the next read.
                if (_realWorkflowProject == null)
                {
                    IWorkflow clientFacade = null;
                    foreach (var projectInfoRow in ClientCommon.ResolveClientFacade(ref clientFacade, _desktopController).
                        GetAllProcesses().CProjectInfoTable)
                    {
                        if (projectInfoRow.mId == ProjectID)
                        {
                            _realWorkflowProject = new WorkflowProject(projectInfoRow);
                            break;
                        }
                    }
                }
                return _realWorkflowProject;
            }
        }
        public string Job
        {
            get; set;
        }
        public string TemplateUsed
        {
            get; set;
        }
        public string Responsible
        {
            get; set;
        }
        public string Department
        {
            get; set;
        }
        public string CreatedDate
        {
            get; set;
        }
        public string CompletedDate
        {
            get; set;
        }
        public string Status
        {
            get; set;
        }
        /// <summary>
        /// The two *Sort properties hold raw dates for sorting, while CreatedDate and CompletedDate
        /// hold the culture-formatted text.
        /// </summary>
        public DateTime CreatedDateSort
        {
            get; set;
        }
        public DateTime CompletedDateSort
        {
            get; set;
        }
        /// <summary>
        /// This is the key RealWorkflowProject matches on, so it must be set before that property
        /// is read.
        /// </summary>
        public string ProjectID
        {
            get; set;
        }
    }
}
