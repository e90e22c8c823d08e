/*
 * Workflow business facade. It loads workflow process datasets through a data facade, changes them
 * in memory through the ActivityDSF, ExecuteDSF, WorkItemDSF and related helpers, and then writes
 * them back between StartTransaction and CommitTransaction, calling RollbackTransaction and
 * rethrowing on failure. The data facade is built on first use from the provider name and
 * connection string, so any override must be stored before DataFacade is first read, which is why
 * Init sets values before reading it. Most mutators follow one order: load, check the user's
 * service access, apply the change, take GetChanges for the caller, regenerate work items, then
 * commit. Per-process behaviour hooks can veto or follow execution-state changes, reassignment,
 * deletion and related-process creation, and some can ask for a reload. Batch operations collect
 * failures as '#id;reason' text and do not throw for them.
 */
using System;
using System.Xml;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Workflow.DA;
using GALDALOR.BRIX.Workflow.DA;

namespace GALDALOR.BRIX.Workflow
{
    /// <summary>
    /// Each instance keeps its own provider, connection string and data facade. The base class
    /// supplies the user identity, and every permission check and audit entry below uses it.
    /// </summary>
    public class WorkflowBF : BusinessFacadeBase,IWorkflow ,IWorkflowQueries
    {

        /// <summary>
        /// Resolved once. On the first read the WorkflowDBProvider app setting is consulted, with
        /// the current _dbProvider as the fallback. Because the setter also marks the value as
        /// resolved, a provider passed to Init wins over configuration.
        /// </summary>
        private string DBProvider
        {
            get
            {
                if (!_dbProviderSet)
                {
                    _dbProviderSet = true;
                    // The value is upper-cased, so a setting of 'oracle' is stored as 'ORACLE'.
                    // DataFacade lower-cases it again before its switch, so the casing used in
                    // configuration never matters.
                    _dbProvider = BxContext.GetStringValueFromAppSettings("WorkflowDBProvider", _dbProvider).ToUpper();
                }

                return _dbProvider;
            }
            set
            {
                _dbProviderSet = true;
                _dbProvider = value.ToUpper();
            }

        }
        /// <summary>
        /// Resolved once, on the first read, from the connection named 'Workflow' plus the
        /// upper-cased provider, for example 'WorkflowMSSQL' or 'WorkflowORACLE'. This read
        /// resolves DBProvider first. Changing the provider after this value has been read no
        /// longer affects it.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                if (!_connectionStringSet)
                {
                    _connectionStringSet = true;
                    // Reading DBProvider here is what ties the connection name to the provider. An
                    // explicit connection string set through the setter skips this lookup
                    // entirely.
                    _connectionString = DataObjectUtility.GetConnectionString("Workflow" + DBProvider);
                }

                return _connectionString;
            }
            set
            {
                _connectionStringSet = true;
                _connectionString = value;
            }

        }

        /// <summary>
        /// Builds the provider-specific facade the first time it is read after Init has enabled
        /// creation. Until then this returns null and creates nothing.
        /// </summary>
        public override DataFacadeBase DataFacade
        {
            get
            {
                if (_workflowDF == null)
                {
                    if (_initializeDataFacade)
                    {

                        // DBProvider is always upper-case, so lowering it lets the switch match
                        // the lower-case literals. Any other provider name throws
                        // ApplicationException and does not leave a half-built facade.
                        switch (DBProvider.ToLower())
                        {
                            case "mssql":

                                {
                                    // The SQL Server implementation is found by assembly and type
                                    // name at runtime, and its constructor receives the connection
                                    // string as its only argument.
                                    Assembly assem = Assembly.Load("GALDALOR.BRIX.Components.SQLServerDataAccess");
                                    Type type = assem.GetType("GALDALOR.BRIX.Workflow.DA.MSSQL.WorkflowMSSQLDF");
                                    // The 'as' cast yields null if the created type does not
                                    // implement IWorkflowDF. _workflowDF then stays null, and the
                                    // next read of DataFacade tries the load again.
                                    _workflowDF = Activator.CreateInstance(type, new object[] { ConnectionString }) as IWorkflowDF;
                                    break;
                                }

                            case "oracle":

                                Assembly oraassem = Assembly.Load("GALDALOR.BRIX.Components.OracleServerDataAccess");
                                Type oratype = oraassem.GetType("GALDALOR.BRIX.Workflow.DA.Oracle.WorkflowOracleDF");
                                _workflowDF = Activator.CreateInstance(oratype, new object[] { ConnectionString }) as IWorkflowDF;
                                break;
							default:
								throw new ApplicationException( "No DB provider provided for Workflow" );

                        }
                    }
                }

                // The field is typed as the interface. The object is returned as DataFacadeBase
                // for the base class, and WorkflowDataFacade casts it back to the interface.
                return _workflowDF as DataFacadeBase;
            }
        }

        /// <summary>
        /// The typed view of DataFacade that every operation in this class calls.
        /// </summary>
        private IWorkflowDF WorkflowDataFacade
        {
            get { return (IWorkflowDF)DataFacade; }
        }

        /// <summary>
        /// App-setting key. When the setting is true, a comment is written to the root, to the
        /// direct children of the root and to activities that can hold work items, and the edited
        /// activity alone does not keep its own comment.
        /// </summary>
        public const string UpdateCommentOnRootAndWorkItemActivitiesKey = "UpdateCommentOnRootAndWorkItemActivities";

        #region Init

        // Do not make a WorkflowDF, the WorkflowDF is just lazy initiated, then we don't create it if we don't need it.
        private IWorkflowDF _workflowDF = null;
        /// <summary>
        /// Gates DataFacade. While this is false, reading DataFacade creates nothing.
        /// </summary>
        private bool _initializeDataFacade = false;
        private ISecurityAuth _securityAuthFacade = null;
        /// <summary>
        /// The default used when neither Init nor the WorkflowDBProvider setting supplies a
        /// provider.
        /// </summary>
        private string _dbProvider = "MSSQL"; // 'MSSQL / "Oracle"
        private bool _dbProviderSet = false;

        private string _connectionString = string.Empty;
        private bool _connectionStringSet = false;

        /// <summary>
        /// Takes both the provider and the connection string from configuration.
        /// </summary>
        public WorkflowBF(IUserInfo userInfo)
            : base(userInfo)
        {
            Init(null, null);
        }

        /// <summary>
        /// A non-null dbProvider or connectionString overrides configuration for that value only;
        /// passing null for either leaves that one to configuration.
        /// </summary>
        public WorkflowBF(IUserInfo userInfo, string dbProvider, string connectionString)
            : base(userInfo)
        {
            Init(dbProvider, connectionString);
        }

        /// <summary>
        /// The base class receives the TransactionWrapper. The provider and connection string come
        /// from configuration.
        /// </summary>
        public WorkflowBF(TransactionWrapper txw)
            : base(txw)
        {
            Init(null, null);
        }

        /// <summary>
        /// The order matters. The overrides are stored first, then creation is enabled, and only
        /// then is DataFacade read. The first read builds the facade from whatever provider and
        /// connection string are current at that moment.
        /// </summary>
        private void Init(string dbProvider, string connectionString)

        {
            if (dbProvider != null) DBProvider = dbProvider;
            if (connectionString != null) ConnectionString = connectionString;
            _initializeDataFacade = true;

            // Reading DataFacade here builds the facade eagerly and hands it to the base class. A
            // provider other than MSSQL or Oracle therefore fails inside the constructor.
            if (DataFacade != null) this.InitialiseLateCreatedDataFacade(DataFacade);
        }
        #endregion Init											  
        #region Get methods
        /// <summary>
        /// true selects template roots. GetAllProcesses runs the same data-facade query with false
        /// to get process instances.
        /// </summary>
        public DSWorkflow GetAllTemplates()
        {
            return WorkflowDataFacade.GetAllRootActivities(true);
        }

        public DSWorkflow GetAllProcesses()
        {
            return WorkflowDataFacade.GetAllRootActivities(false);
        }

        /// <summary>
        /// Called by client
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="includeWorkItems"></param>
        /// <returns></returns>
        public DSWorkflow GetProcess(Guid activityId, bool includeWorkItems)
        {
            // Loads with an empty responsible argument. Each project's behaviour hook then sees
            // the loaded dataset, and because the hook gets the live dataset, anything it changes
            // is returned to the caller.
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, includeWorkItems, string.Empty);

            foreach (DSWorkflow.CProjectInfo projectInfo in ds.CProjectInfoTable)
            {
                // A dataset can hold several project info rows. A root and its behaviour are
                // looked up for each one, so every process in the dataset is notified once.
                DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(projectInfo);
                IBehaviourServer behaviour = BehaviourServerDSF.GetApplicationServerBehaviour(rootActivity);
                // A process without an application behaviour is returned as loaded.
                if (behaviour != null)
                    behaviour.ProcessRetrieved(this, ds, rootActivity.C_OID);
            }

            return ds;
        }

        /// <summary>
        /// A binary search only works on a sorted array. GetProcessWithAccess upper-cases and sorts
        /// the services before calling, and the probe is upper-cased here to match. For example,
        /// services {"A","B"} and the probe 'b' find index 1, so access is granted.
        /// </summary>
        private bool HasAccessToService(string[] services, string service)
        {
            return (Array.BinarySearch(services, service.ToUpper()) >= 0);
        }

        /// <summary>
        /// Returns the process together with one ServiceAccess entry for each distinct service
        /// alias that appears on the project template or on an activity's execute access. Each
        /// entry records whether the current user holds that service. When there is no security
        /// integrator or no service list, userAccess is an empty array, not null.
        /// </summary>
        public DSWorkflow GetProcessWithAccess(Guid activityId, bool includeWorkItems, out ServiceAccess[] userAccess)
        {
            userAccess = null;
            Hashtable serviceAccess = new Hashtable();

            bool access;
            DSWorkflow ds = GetProcess(activityId, includeWorkItems);

            IOrganisation securityIntegrator = WFBasisCommon.SecurityIntegratorServer(this.UserInfo);

            if (securityIntegrator != null)
            {
                // The list comes from the organisation integrator for the current user name.
                string[] services = securityIntegrator.GetServicesForUser(this.UserInfo.UserName);

                if (services != null)
                {
                    // Upper-casing every entry first keeps the comparison in HasAccessToService
                    // case-insensitive.
                    for (int i = 0; i < services.Length; i++)
                        services[i] = services[i].ToUpper();

                    // The sort must follow the upper-casing, because Array.BinarySearch needs the
                    // array ordered by the same values it compares.
                    Array.Sort(services);

                    // The template service from the project info is added first. The Contains test
                    // below then also skips activities that use the same alias.
                    DSWorkflow.CProjectInfo projectInfo = ProjectInfoDSF.GetProjectInfo(ds);

                    // A process without project info, or with an empty template service, adds no
                    // template entry.
                    if ((projectInfo != null) &&
                        (projectInfo.mTemplateServiceId.Length > 0))
                    {
                        access = HasAccessToService(services, projectInfo.mTemplateServiceId);
                        serviceAccess.Add(
                            projectInfo.mTemplateServiceId,
                            new ServiceAccess(projectInfo.mTemplateServiceId, access));
                    }

                    // Hashtable keys compare case-sensitively, so 'svc' and 'SVC' on two
                    // activities produce two entries, even though HasAccessToService gives both
                    // the same answer.
                    foreach (DSWorkflow.CActivity activity in ds.CActivityTable)
                    {
                        // Activities with an empty execute service are left out of userAccess.
                        if (activity.mExecuteAccessServiceId.Length > 0 &&
                            !serviceAccess.Contains(activity.mExecuteAccessServiceId))
                        {
                            access = HasAccessToService(services, activity.mExecuteAccessServiceId);
                            serviceAccess.Add(
                                activity.mExecuteAccessServiceId,
                                new ServiceAccess(activity.mExecuteAccessServiceId, access));
                        }
                    }
                }
            }

            // The array is sized to the distinct aliases collected, and is zero-length when none
            // were found.
            userAccess = new ServiceAccess[serviceAccess.Count];
            // Values come out in Hashtable order, which is not the order in which the services
            // were met.
            serviceAccess.Values.CopyTo(userAccess, 0);

            return ds;
        }

        /// <summary>
        /// Returns audit log entries for an activity.
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="includeHierarchy">False: returns audit log entried for this activity only. True: entries for this activity and all children.</param>
        /// <returns></returns>
        public DSWorkflow GetAuditLogEntries(Guid activityId, bool includeHierarchy)
        {
            return WorkflowDataFacade.GetAuditLogEntries(activityId, includeHierarchy);
        }

        /// <summary>
        /// The data facade finds the related child processes; GetRelatedProcesses loads each of
        /// them.
        /// </summary>
        public Guid[] GetRelatedChildProcessIds(Guid activityId)
        {
            return WorkflowDataFacade.GetRelatedChildProcessIds(activityId);
        }

        /// <summary>
        /// GetRelatedProcesses treats a Guid.Empty result as 'no parent'.
        /// </summary>
        public Guid GetRelatedParentProcessId(Guid activityId)
        {
            return WorkflowDataFacade.GetRelatedParentProcessId(activityId);
        }

        /// <summary>
        /// Builds one dataset holding the related child processes and, if there is one, the related
        /// parent. activityId itself is not loaded here.
        /// </summary>
        public DSWorkflow GetRelatedProcesses(Guid activityId)
        {
            Guid[] childIds = GetRelatedChildProcessIds(activityId);
            Guid parentId = GetRelatedParentProcessId(activityId);
            // Starts empty, so a process with no relations returns an empty dataset, not null.
            DSWorkflow results = new DSWorkflow();

            foreach (Guid childId in childIds)
            {
                // Each related process is fetched separately and merged into results. Rows with
                // the same key from an earlier merge are updated by the later one.
                DSWorkflow ds = WorkflowDataFacade.GetActivity(childId, false);
                results.Merge(ds);
            }

            // Guid.Empty means no parent, and the parent lookup is skipped.
            if (parentId != Guid.Empty)
                results.Merge(WorkflowDataFacade.GetActivity(parentId, false));

            return results;
        }

        /// <summary>
        /// All requested activities come back in one dataset. ChangeDueDate uses it to tell listed
        /// activities from ones it only reaches through propagation.
        /// </summary>
        public DSWorkflow GetActivitiesByIds(Guid[] activityOIDs)
        {
            return WorkflowDataFacade.GetActivitiesByIds(activityOIDs);
        }


        public DSWorkflow GetProjectInfo(Guid projectInfoId)
        {
            return WorkflowDataFacade.GetProjectInfo(projectInfoId);
        }

        public DSWorkflow GetAllWorklists()
        {
            return WorkflowDataFacade.GetAllWorklists();
        }

        /// <summary>
        /// Combines the responsible's personal worklist, created on demand, with the group
        /// worklists the security integrator reports. Work items are never included, and asking for
        /// them throws NotImplementedException.
        /// </summary>
        public DSWorkflow GetAllWorklistsAccessibleForResponsible(string responsibleName, string responsibleId, bool includeWorkItems)
        {
            if (includeWorkItems) throw new System.NotImplementedException("includeWorkItems == true is not supported.");

            const string methodName = "WorkflowBF.GetAllWorklistsAccessibleForResponsible";

            // For performance measurement purposes.
            BxLog.LogInfo(methodName, "Enter", UserInfo.UserName, Tracing.Operation, false);
            // create=true means this read can write a new worklist row, in its own transaction,
            // when the responsible has none yet.
            DSWorkflow result = this.GetWorklistForResponsible(responsibleName, responsibleId, true, false);

            IOrganisation securityIntegrator = WFBasisCommon.SecurityIntegratorServer(this.UserInfo);

            // Without an integrator, only the personal worklist is returned.
            if (securityIntegrator != null)
                result.Merge(securityIntegrator.GetGroupWorklistsForResponsible(responsibleName, responsibleId, false, false));

            return result;
        }

        public DSWorkflow GetWorklist(Guid worklistId, bool includeWorkItems)
        {
            return WorkflowDataFacade.GetWorklist(worklistId, includeWorkItems);
        }

        /// <summary>
        /// Looks the worklist up by responsibleId alone. responsibleName is used only when a new
        /// worklist has to be created.
        /// </summary>
        public DSWorkflow GetWorklistForResponsible(string responsibleName, string responsibleId, bool create, bool includeWorkItems)
        {
            DSWorkflow ds = WorkflowDataFacade.GetWorklistForResponsible(responsibleId, includeWorkItems);

            // Create a worklist if there is none, and the create flag is set.
            if (ds.CWorkListTable.Rows.Count == 0 && create)
            {
                // The empty query result is dropped and replaced by a fresh dataset holding only
                // the new worklist row.
                ds = new DSWorkflow();

                WorkListDSF.Create(ds, responsibleName, responsibleId);

                // This opens and commits a transaction of its own, even when the method is reached
                // from work item creation inside another operation.
                StartTransaction();
                try
                {
                    WorkflowDataFacade.CommitChanges(ds);
                    CommitTransaction();
                    // After the commit, AcceptChanges marks the new row unchanged. A caller that
                    // merges this dataset and commits again, as CreateWorkItemInternal does,
                    // therefore does not insert the worklist a second time.
                    ds.AcceptChanges();
                }
                catch
                {
                    RollbackTransaction();
                    throw;
                }
            }

            return ds;
        }
        #endregion Get methods
        #region Replication methods

        /// <summary>
        /// Copies an existing template as a new template and returns the id of the copied root. It
        /// requires the BX_WF_ADM service, and templateId is the id reported if that check fails.
        /// </summary>
        public Guid CopyProcessTemplate(Guid templateId)
        {
            Guid newTemplateId = Guid.Empty;

            string errorMessage =
                "Cannot copy template. " + UserInfo.UserName + " does not have sufficient permissions.";

            // Check service access rights to copy a template
            CheckServiceAccessRight("BX_WF_ADM", UserInfo.UserName, errorMessage, templateId, true);

            DSWorkflow copyDs = new DSWorkflow();
            // The whole hierarchy is copied into copyDs without data item values, and no due date
            // is set. Nothing is written until the commit below.
            newTemplateId = GetAndCopyActivityHierarchy(copyDs, templateId, true /*is template*/, DateTime.MinValue);

            StartTransaction();
            try
            {
                // copyDs holds only new rows, so CommitChanges inserts the complete copied
                // hierarchy.
                WorkflowDataFacade.CommitChanges(copyDs);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                    "WorkflowBF.CopyProcessTemplate: Copied process template '" + newTemplateId.ToString() + "' from '" + templateId.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            // On success this is the copied root's id. A failed commit rethrows, so this line is
            // never reached with a partial result.
            return newTemplateId;
        }
        #endregion Replication methods
        #region Create Instantiate methods

        /// <summary>
        /// Takes a template built by the client. It validates the dataset, copies it so the
        /// caller's rows are never persisted directly, fills in missing long names, checks that
        /// every referenced service exists, then commits the copy and returns its root id. It
        /// requires the BX_WF_ADM service.
        /// </summary>
        public Guid CreateProcessTemplate(DSWorkflow ds)
        {
            string errorMessage =
                "Cannot create template. " + UserInfo.UserName + " does not have sufficient permissions.";

            // Check service access rights to create a template
            CheckServiceAccessRight("BX_WF_ADM", UserInfo.UserName, errorMessage, Guid.Empty, true);

            // Without a root activity there is nothing to copy, and ObjectNotFoundException is
            // thrown with Guid.Empty as the id.
            DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(ds);

            if (rootActivity == null)
                throw new ObjectNotFoundException("Could not find the root activity in the data set", Guid.Empty);

            // Validation runs on the caller's dataset, before anything is copied.
            WFDSFUtility.Validate(ds);

            DSWorkflow copyDs = new DSWorkflow();

            // The copy is made as a template owned by the current user name, with no data item
            // values and no due date.
            DSWorkflow.CActivity newRootActivity = CopyDSF.CopyActivityHierarchy(rootActivity,
                copyDs,
                false, // Copy mDataItemValueXml - don't, since data item values can't be defined in a template.
                true,  // isTemplate
                DateTime.MinValue,
                this.UserInfo.UserName);

            // If a long name was not supplied, instead of giving the template a long name of NULL we deicde to make the long name equal to the name.
            foreach (DSWorkflow.CActivity activity in copyDs.CActivityTable)
            {
                // A null or empty long name takes the short name. For example, an activity named
                // 'Survey' with no long name gets the long name 'Survey'.
                if (activity.mLongName == null || activity.mLongName.Length == 0)
                    activity.mLongName = activity.mName;
            }

            // VerifyServices also trims the service ids in copyDs, so the trimmed values are the
            // ones stored.
            VerifyServices(copyDs, newRootActivity.rCProjectInfo);

            Guid templateId = Guid.Empty;

            // All permission and service checks have already passed, so this transaction only
            // covers the write.
            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(copyDs);
                CommitTransaction();
                // templateId stays Guid.Empty until the commit succeeds. On failure the exception
                // propagates and nothing is returned.
                templateId = newRootActivity.C_OID;
                Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                    "WorkflowBF.CreateProcessTemplate: Created process template '" + newRootActivity.C_OID.ToString() + "' from data set");
            }
            catch (Exception exception)
            {
                RollbackTransaction();
                throw;
            }

            return templateId;
        }

        /// <summary>
        /// Imports a process supplied by the caller as a new instance and returns the id of the new
        /// root. The copy, role assignment and commit all happen in ImportProcessInstanceInternal.
        /// </summary>
        public Guid ImportProcessInstance(DSWorkflow dsSource, string responsibleName, string responsibleId)
        {
            DSWorkflow dsInstance = ImportProcessInstanceInternal(dsSource, responsibleName, responsibleId);
            // The returned dataset is the one InitialiseProcessInternal committed, so its root is
            // the newly created process.
            DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(dsInstance);
            return rootActivity.C_OID;
        }

        /// <summary>
        /// Shared by ImportProcessInstance and by check-in of a process that was created offline.
        /// </summary>
        private DSWorkflow ImportProcessInstanceInternal(DSWorkflow dsSource, string responsibleName, string responsibleId)
        {
            // A source without a root throws before any copy is made.
            DSWorkflow.CActivity rootActivitySource = ActivityDSF.FindRoot(dsSource);

            if (rootActivitySource == null)
                throw new ObjectNotFoundException("No root activity was found in the process dataset.", Guid.Empty);

            DSWorkflow dsInstance = new DSWorkflow();

            // Unlike the template copies, this copy brings the source's data item values along.
            DSWorkflow.CActivity newRootActivity = CopyDSF.CopyActivityHierarchy(rootActivitySource,
                dsInstance,
                true, // Copy dataitem values from the source.
                false, // isTemplate
                DateTime.MinValue,
                this.UserInfo.UserName);

            // This performs the permission check against the template service, the responsible
            // assignment and the commit. No related project info is copied, because projectInfoId
            // is Guid.Empty.
            InitialiseProcessInternal("WorkflowBF.ImportProcessInstance: ", newRootActivity, responsibleName, responsibleId, null, Guid.Empty);

            return dsInstance;
        }

        /// <summary>
        /// Copies the template hierarchy as an instance with the given due date, then passes the
        /// new root to InitialiseProcessInternal, which checks access, assigns responsibles and
        /// commits. A non-empty projectInfoId takes the editable project attributes from that row
        /// of sourceDs.
        /// </summary>
        public Guid InstantiateProcessFromTemplate(Guid templateId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow sourceDs, Guid projectInfoId)
        {

            DSWorkflow copyDs = new DSWorkflow();
            // false makes the copy an instance rather than a template. dueDate is handed to the
            // copy.
            Guid newRootActivityOID = GetAndCopyActivityHierarchy(copyDs, templateId, false /*is template*/, dueDate);

            Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                "WorkflowBF.InstantiateProcessFromTemplate: Instantiated process '" + newRootActivityOID.ToString() + "' from template '" + templateId.ToString() + "'");

            // The new root is looked up in copyDs by the id the copy returned. If it is missing,
            // ObjectNotFoundException is thrown.
            DSWorkflow.CActivity rootActivity = copyDs.CActivityTable.FindByC_OID(newRootActivityOID);
            if (rootActivity == null) throw new ObjectNotFoundException("Created activity not found", newRootActivityOID);

            InitialiseProcessInternal("WorkflowBF.InstantiateProcessFromTemplate: ", rootActivity, responsibleName, responsibleId, sourceDs, projectInfoId);

            return newRootActivityOID;
        }

        /// <summary>
        /// Shared by import and instantiation. All work is done on the root activity's own dataset.
        /// It checks the template service, optionally copies project attributes from sourceDs, logs
        /// the creation, assigns the responsible either directly or through the default role and
        /// any roles flagged InitialiseOnCreate, then commits twice in one transaction: first the
        /// new process, then the worklist and work item rows generated for it.
        /// </summary>
        private void InitialiseProcessInternal(string tracePrefix, DSWorkflow.CActivity rootActivity, string responsibleName, string responsibleId, DSWorkflow sourceDs, System.Guid projectInfoId)
        {
            // Every row touched below belongs to this dataset, so one CommitChanges persists them
            // all.
            DSWorkflow ds = (DSWorkflow)rootActivity.Table.DataSet;

            // Check service access rights to instantiate the template
            string errorMessage =
                "Cannot create instance of template " + rootActivity.rCProjectInfo.mTemplateName + ". " +
                this.UserInfo.UserName + " does not have sufficient permissions.";

            // Throws ExecutionException with the template's name in the message when the user
            // lacks the template's service. It runs before any assignment or write.
            CheckServiceAccessRight(rootActivity.rCProjectInfo.mTemplateServiceId, UserInfo.UserName, errorMessage, Guid.Empty, true);

            // Override ExternalOID and EntityName with the UDAs of the source project info
            if (projectInfoId != Guid.Empty)
            {
                // sourceDs must be non-null whenever projectInfoId is set. Only the user-editable
                // project attributes are copied from it. If the row is not found, the template's
                // own values stay.
                DSWorkflow.CProjectInfo sourceProjectInfo = sourceDs.CProjectInfoTable.FindByC_OID(projectInfoId);
                if (sourceProjectInfo != null) ProjectInfoDSF.UpdateUserEditableAttributes(rootActivity.rCProjectInfo,
                    sourceProjectInfo.mId,
                    sourceProjectInfo.mName,
                    sourceProjectInfo.mTargetName,
                    sourceProjectInfo.mTargetId,
                    sourceProjectInfo.mTargetOID,
                    sourceProjectInfo.mExternalOID,
                    sourceProjectInfo.mOrderId,
                    sourceProjectInfo.mCustomerName,
                    sourceProjectInfo.mCustomerId,
                    sourceProjectInfo.mLocation,
                    sourceProjectInfo.mDescription,
                    sourceProjectInfo.mStatus
                    );
            }

            // The creation event goes into the same dataset and is committed with the process.
            AuditLogEntryDSF.LogCreateActivityEvent(ds, UserInfo.FullName, UserInfo.UserName);

            // A root without a default role is assigned directly. A root with one is assigned
            // through that role, which in turn reassigns every activity that uses it.
            if (rootActivity.rCDefaultRole == null)
            {
                // Reassign (assign)

                Guid[] activityIds = new Guid[] { rootActivity.C_OID };

                // Holds the failure text from the reassignment.
                string result;
                // Direct assignment goes through the same path as a user-initiated reassign,
                // including its BX_WF_BASIC check and the behaviour hooks.
                ReassignActivitiesInSingleProcessInternal(activityIds, ds, responsibleName, responsibleId, string.Empty, false, out result);
            }
            else
            {
                // The default role is mapped to the new responsible, and the activities using the
                // role are reassigned as part of that.
                AssignResponsibleToRoleInternal(ds, rootActivity.C_OID, rootActivity.rCDefaultRole.mName, responsibleName, responsibleId, false, "");
            }

            // Assign those roles (on the root activity only) that have InitialiseOnCreate == true.
            foreach (DSWorkflow.CRole role in ds.CRoleTable)
            {
                // Skipping the default role avoids a second assignment. That call would return
                // early anyway, since the role's responsible already matches after the branch
                // above.
                if (role == rootActivity.rCDefaultRole) continue; // Assigned by RootActivity.rCDefaultRole (the Name Assigned Activity) above
                if (role.mInitialiseOnCreate == true)
                    AssignResponsibleToRoleInternal(ds, rootActivity.C_OID, role.mName, responsibleName, responsibleId, false, "");
            }

            // Both commits below share this transaction, so a failure in either rolls back the new
            // process as well.
            StartTransaction();
            try
            {

                // The first commit writes the new process. AcceptChanges then resets the row
                // states, so the second CommitChanges carries only the worklists and work items
                // added afterwards.
                WorkflowDataFacade.CommitChanges(ds);
                ds.AcceptChanges();
                // The behaviour sees the committed process before any work item exists.
                IBehaviourServer behaviour = BehaviourServerDSF.GetApplicationServerBehaviour(rootActivity);
                if (behaviour != null)
                    behaviour.AfterCreatedProcess(this, ds);

                // Get worklists for data that users want to add an appropriate work items to the worklist of the target user
                DSWorkflow dswork = WorkflowDataFacade.GetWorkListsForProcess(rootActivity.C_OID, responsibleId);
                ds.Merge(dswork);

                // May still create a missing worklist through GetWorklistForResponsible, which
                // commits on its own.
                RegenerateWorkItemsInternal(ds, responsibleName, responsibleId);

                // Writes only what changed since the AcceptChanges above.
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
            }
            catch (Exception ex)
            {
                RollbackTransaction();

                throw;
            }

        }

        /// <summary>
        /// Loads the stored template hierarchy and grafts it beneath parentActivityId. templateId
        /// names both the hierarchy to load and the activity in it to copy.
        /// </summary>
        public Guid InstantiateSubProcessFromTemplate(Guid parentActivityId, string activityName, string activityLongName, Guid templateId, string responsibleName, string responsibleId, DateTime dueDate)
        {
            DSWorkflow dsTemplate = WorkflowDataFacade.GetActivityHierarchy(templateId, false, string.Empty);

            return InstantiateSubProcessInternal(parentActivityId, activityName, activityLongName, dsTemplate, templateId,
                                                 responsibleName, responsibleId, dueDate, "WorkflowBF.InstantiateSubProcessFromTemplate: ");
        }

        /// <summary>
        /// Same as InstantiateSubProcessFromTemplate, but the template comes from the caller's
        /// dataset, and templateActivityId picks which activity in it is copied.
        /// </summary>
        public Guid InstantiateSubProcessFromAdHocTemplate(Guid parentActivityId, string activityName, string activityLongName, DSWorkflow dsTemplate, Guid templateActivityId, string responsibleName, string responsibleId, DateTime dueDate)
        {
            return InstantiateSubProcessInternal(parentActivityId, activityName, activityLongName, dsTemplate, templateActivityId,
                                                 responsibleName, responsibleId, dueDate, "WorkflowBF.InstantiateSubProcessFromAdHocTemplate: ");
        }

        /// <summary>
        /// Loads the parent's whole process with work items and checks the parent's execute
        /// service. It then copies the template activity beneath the parent, assigns responsibles
        /// for the new activity and for template roles flagged InitialiseOnCreate, regenerates work
        /// items, fixes the parent's child order and commits once.
        /// </summary>
        private Guid InstantiateSubProcessInternal(Guid parentActivityId, string activityName, string activityLongName, DSWorkflow dsTemplate, Guid templateActivityId, string responsibleName, string responsibleId, DateTime dueDate, string tracePrefix)
        {
            Guid activityId = Guid.Empty;

            // The template activity must be present in dsTemplate; otherwise
            // ObjectNotFoundException is thrown before the target process is loaded.
            DSWorkflow.CActivity templateActivity = dsTemplate.CActivityTable.FindByC_OID(templateActivityId);
            if (templateActivity == null) throw new ObjectNotFoundException("Activity not found", templateActivityId);

            // responsibleId is the third argument of this load, where GetProcess passes an empty
            // string.
            DSWorkflow ds = WorkflowDataFacade.GetProcess(parentActivityId, true, responsibleId);

            // parentActivityId must be found in the loaded process; otherwise
            // ObjectNotFoundException is thrown.
            DSWorkflow.CActivity parentActivity = ds.CActivityTable.FindByC_OID(parentActivityId);
            if (parentActivity == null) throw new ObjectNotFoundException("Activity not found", parentActivityId);

            string errorMessage =
                "Cannot add subprocess to activity " + parentActivity.mName + ". ";

            // Access is checked on the parent activity's execute service, because the new
            // subprocess becomes part of the parent.
            CheckServiceAccessRight(parentActivity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, parentActivityId, true);


            // The copy receives the caller's name, long name and due date, and no data item
            // values.
            DSWorkflow.CActivity newActivity = CopyDSF.CopyActivityHierarchyIntoHierarchy(templateActivity, activityName, activityLongName, parentActivity,
                false, // Copy mDataItemValueXml - don't, since data item values can't be defined in a template.
                dueDate,
                this.UserInfo.UserName);

            // A null result from the copy is reported as ObjectNotFoundException with Guid.Empty.
            if (newActivity == null) throw new ObjectNotFoundException("Could not create activity", Guid.Empty);


            AuditLogEntryDSF.LogCreateActivityEvent(ds, UserInfo.FullName, UserInfo.UserName);
            // A new activity without a default role is assigned directly to the given responsible.
            if (newActivity.rCDefaultRole == null)
            {
                // Reassign (assign)

                Guid[] activityIds = new Guid[] { newActivity.C_OID };

                string result;
                // Holds the failure text from reassigning the new activity.
                ReassignActivitiesInSingleProcessInternal(activityIds, ds, responsibleName, responsibleId, string.Empty, false, out result);
            }
            else
            {
                // Unlike top-level instantiation, an existing role mapping is kept, and the
                // default role is assigned only when it has no responsible yet.
                if (newActivity.rCDefaultRole.mResponsibleId == null || newActivity.rCDefaultRole.mResponsibleId.Length == 0)
                    AssignResponsibleToRoleInternal(ds, newActivity.C_OID, newActivity.rCDefaultRole.mName, responsibleName, responsibleId, false, "");

            }

            // Assign those roles (on the parent activity root) that have InitialiseOnCreate == true.

            foreach (DSWorkflow.CRole role in dsTemplate.CRoleTable)
            {
                // Every template role name must exist in the target process after the copy;
                // otherwise ArgumentNullException is thrown. The role lookup is by name, so a
                // template role maps onto the target role with the same name.
                DSWorkflow.CRole newRole = RoleDSF.FindByName(ds, role.mName);
                if (newRole == null)
                    throw new ArgumentNullException("targetRole not found");
                // Only roles that are flagged InitialiseOnCreate and still unmapped are assigned.
                // The assignment is scoped to the parent activity.
                if (newRole.mInitialiseOnCreate && (newRole.mResponsibleId == null || newRole.mResponsibleId.Length == 0))
                    AssignResponsibleToRoleInternal(ds, parentActivity.C_OID, role.mName, responsibleName, responsibleId, false, "");
            }

            // Also regenerates worklists.
            RegenerateWorkItemsInternal(ds, responsibleName, responsibleId);

            // Runs after the copy and the assignments, so the parent's child order is fixed with
            // the new subprocess already in place.
            ActivityDSF.FixProcessOrder(parentActivity);

            StartTransaction();
            try
            {
                // Process, assignments, work items and order changes are written together in this
                // one commit.
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                // activityId stays Guid.Empty until the commit succeeds.
                activityId = newActivity.C_OID;
                Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                    tracePrefix + "Instantiated process '" + newActivity.C_OID.ToString() + "' from template '" + templateActivityId.ToString() + "'");
            }
            catch (Exception exception)
            {
                RollbackTransaction();
                throw;
            }

            return activityId;
        }

        /// <summary>
        /// Creates a new top-level process from a template and records it as a related child of
        /// parentProcessId. If the parent's behaviour vetoes, nothing is created and Guid.Empty is
        /// returned. Project attributes come either from the parent's own project info or from ds
        /// and projectInfoId, chosen by copyProjectInfoFromParent.
        /// </summary>
        public Guid InstantiateRelatedProcessFromTemplate(Guid templateId, Guid parentProcessId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow ds, Guid projectInfoId, bool copyProjectInfoFromParent, string type)
        {
            Guid createdProcessId = Guid.Empty;
            Guid parentRootActivity = Guid.Empty;

            // responsibleId is the third argument when the parent process is loaded.
            DSWorkflow dsParentProcess = WorkflowDataFacade.GetProcess(parentProcessId, false, responsibleId);
            DSWorkflow.CActivity parentProcess = dsParentProcess.CActivityTable.FindByC_OID(parentProcessId);
            // The behaviour is resolved from the parent process, so the parent decides whether a
            // child may be created.
            IBehaviourServer behaviour = BehaviourServerDSF.GetApplicationServerBehaviour(parentProcess);

            bool runBehaviour = true;
            // With no behaviour, runBehaviour stays true and creation always proceeds.
            if (behaviour != null)
                runBehaviour = behaviour.BeforeCreatingRelatedChildProcess(this, dsParentProcess, templateId);

            // A veto returns Guid.Empty and writes nothing.
            if (!runBehaviour)
                return Guid.Empty;

            if (parentProcess == null)
                throw new ObjectNotFoundException("Process specified by parentProcessId not found", parentProcessId);

            // This outer transaction wraps InstantiateProcessFromTemplate, which starts and
            // commits its own. The base class decides how nested StartTransaction and
            // CommitTransaction calls combine.
            StartTransaction();
            try
            {
                // With copyProjectInfoFromParent, the parent's project info id and its dataset are
                // the source, so the child inherits the parent's editable project attributes.
                if (copyProjectInfoFromParent)
                    createdProcessId = this.InstantiateProcessFromTemplate(templateId, responsibleName, responsibleId, dueDate, dsParentProcess, parentProcess.rProjectInfo);
                else
                    createdProcessId = this.InstantiateProcessFromTemplate(templateId, responsibleName, responsibleId, dueDate, ds, projectInfoId);

                // The child is reloaded from storage, so the relationship is built from committed
                // rows.
                DSWorkflow dsChildProcess = this.GetProcess(createdProcessId, false);

                // The child's rows are merged into dsParentProcess here, and the relationship row
                // and audit entry are added to the parent's root.
                CreateRelatedProcessRelationshipInternal(
                    dsParentProcess, parentProcessId,
                    dsChildProcess, createdProcessId,
                    type,
                    UserInfo.FullName, UserInfo.UserName);

                // The after-hook runs before the commit, so it still sees the relationship as
                // pending in dsParentProcess.
                if (behaviour != null)
                    behaviour.AfterCreatedRelatedChildProcess(this, dsParentProcess, dsChildProcess);

                // Only the parent dataset is committed. The merged child rows were accepted during
                // the merge, so only the relationship and audit rows are pending.
                WorkflowDataFacade.CommitChanges(dsParentProcess);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                    "WorkflowBF.InstantiateRelatedProcessFromTemplate: Instantiated child process '" + createdProcessId.ToString() + "' from template '" + templateId.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();

                throw;
            }

            return createdProcessId;
        }

        /// <summary>
        /// Links two processes that already exist. Permission is checked on the parent root's
        /// execute service. The method returns 0 on success and otherwise throws.
        /// </summary>
        public int CreateRelatedProcessRelationship(Guid parentProcessId, Guid childProcessId, string type)
        {

            // Both loads go through the public GetProcess, so each process's ProcessRetrieved hook
            // runs.
            DSWorkflow dsParentProcess = GetProcess(parentProcessId, false);
            DSWorkflow dsChildProcess = GetProcess(childProcessId, false);

            DSWorkflow.CActivity parentProcess = dsParentProcess.CActivityTable.FindByC_OID(parentProcessId);
            if (parentProcess == null) throw new ObjectNotFoundException("Activity not found", parentProcessId);

            string errorMessage =
                "Cannot create a relationship between processes. " +
                UserInfo.UserName + " does not have sufficient permissions.";

            // The check uses the parent root's execute service; the child's services are not
            // checked.
            CheckServiceAccessRight(parentProcess.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, parentProcessId, true);

            // Only dsParentProcess gains the new rows, which is why only it is committed below.
            CreateRelatedProcessRelationshipInternal(
                dsParentProcess, parentProcessId,
                dsChildProcess, childProcessId,
                type,
                UserInfo.FullName, UserInfo.UserName);

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(dsParentProcess);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                    "WorkflowBF.CreateRelatedProcessRelationship: Defined process parent/child relationship with parent'" + parentProcessId.ToString() + "' and child '" + childProcessId.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();

                throw;
            }

            return 0;
        }

        #endregion Create Instantiate methods
        #region Execute

        /// <summary>
        /// Load the process with work items for the current user name, check execute access, let
        /// the behaviour approve and possibly demand a reload, apply the start, capture the changes
        /// for the caller, regenerate work items and commit. The behaviour is then told the
        /// previous state. If the after-hook asks for a refresh, changes is replaced by a full
        /// reload of the process. Always returns 0.
        /// </summary>
        public int Start(Guid activityId, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);

            string errorMessage =
                "Cannot start the activity. " + UserInfo.UserName + " does not have sufficient permissions";

            // Throws before any state change when the user lacks the activity's execute service.
            CheckServiceAccessRight(activity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, activity.C_OID, true);

            // Taken before the before-hook and any reload, so the after-hook is told the state the
            // activity had on entry.
            ExecutionStateEnum transition = (ExecutionStateEnum)activity.mExecutionState;
            // A veto throws ApplicationException with the behaviour's reason. A hook that edits
            // the dataset throws InvalidOperationException.
            bool refreshDataSet = BehaviourBeforeExecutionStateChange(activity, ExecutionStateEnum.Started);
            // When the hook asks for it, the process is reloaded and the activity row is replaced,
            // because stored data may have changed underneath.
            if (refreshDataSet)
            {
                ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
                activity = ds.CActivityTable.FindByC_OID(activityId);
            }
            // The security authorisation is handed to the start logic; Complete, Unstart and
            // Terminate do not pass it.
            ExecuteDSF.Start(activity, UserInfo.FullName, UserInfo.UserName, this.SecurityAuthBF);

            // Taken before work items are regenerated, so changes holds the state transition but
            // not the work item rows created or deleted afterwards.
            changes = (DSWorkflow)ds.GetChanges();
            // Work items follow the new execution state, and the current user is the fallback
            // responsible.
            RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);
            StartTransaction();
            try
            {

                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.Start: Started activity '" + activityId.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }
            // Runs after the commit. BehaviourAfterExecutionStateChange calls AcceptChanges on the
            // dataset first, so the hook sees a clean dataset.
            if (BehaviourAfterExecutionStateChange(activity, transition))
            {
                // A refresh request replaces the partial change set with the whole process,
                // without work items.
                changes = GetProcess(activityId, false);
            }

            return 0;
        }

        /// <summary>
        /// Same sequence as Start, with Completed as the requested state and ExecuteDSF.Complete
        /// making the change.
        /// </summary>
        public int Complete(Guid activityId, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);

            string errorMessage =
                "Cannot complete the activity. " + UserInfo.UserName + " does not have sufficient permissions";

            CheckServiceAccessRight(activity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, activity.C_OID, true);

            bool refreshDataSet = BehaviourBeforeExecutionStateChange(activity, ExecutionStateEnum.Completed);
            // Read after the before-hook but before any reload. The hook cannot alter the dataset
            // without throwing, so the value equals the state on entry.
            ExecutionStateEnum transition = (ExecutionStateEnum)activity.mExecutionState;
            if (refreshDataSet)
            {
                ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
                activity = ds.CActivityTable.FindByC_OID(activityId);
            }

            ExecuteDSF.Complete(activity, UserInfo.FullName, UserInfo.UserName);

            // Holds the completion changes without the work item changes made next.
            changes = (DSWorkflow)ds.GetChanges();

            RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);

            StartTransaction();
            try
            {

                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.Complete: Completed activity '" + activityId.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            if (BehaviourAfterExecutionStateChange(activity, transition))
            {
                changes = GetProcess(activityId, false);
            }

            return 0;
        }

        /// <summary>
        /// Same sequence as Start, with NotStarted as the requested state and ExecuteDSF.Stop
        /// making the change.
        /// </summary>
        public int Unstart(Guid activityId, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);

            string errorMessage =
                "Cannot stop (unstart) activity. " + UserInfo.UserName + " does not have sufficient permissions";

            CheckServiceAccessRight(activity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, activity.C_OID, true);

            bool refreshDataSet = BehaviourBeforeExecutionStateChange(activity, ExecutionStateEnum.NotStarted);
            ExecutionStateEnum transition = (ExecutionStateEnum)activity.mExecutionState;
            if (refreshDataSet)
            {
                ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
                activity = ds.CActivityTable.FindByC_OID(activityId);
            }

            // Runs on the reloaded row when the before-hook asked for a refresh.
            ExecuteDSF.Stop(activity, UserInfo.FullName, UserInfo.UserName);

            changes = (DSWorkflow)ds.GetChanges();

            RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.Unstart: Unstarted activity '" + activityId.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            if (BehaviourAfterExecutionStateChange(activity, transition))
            {
                changes = GetProcess(activityId, false);
            }

            return 0;
        }

        /// <summary>
        /// Access is checked on the activity itself when it is a root, and otherwise on its parent.
        /// Unlike Start, work items are not regenerated after a suspend.
        /// </summary>
        public int Suspend(Guid activityId, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);
            DSWorkflow.CActivity checkSecurity = null;
            // A null root OID marks a root activity, which is authorised by its own execute
            // service. A child is authorised by its parent's.
            if (activity.IsmRootOIDNull()) checkSecurity = activity; else checkSecurity = ActivityDSF.GetParent(activity);

            string errorMessage =
                "Cannot suspend the activity. " + UserInfo.UserName + " does not have sufficient permissions";

            CheckServiceAccessRight(checkSecurity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, checkSecurity.C_OID, true);

            bool refreshDataSet = BehaviourBeforeExecutionStateChange(activity, ExecutionStateEnum.Suspended);
            ExecutionStateEnum transition = (ExecutionStateEnum)activity.mExecutionState;
            if (refreshDataSet)
            {
                ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
                activity = ds.CActivityTable.FindByC_OID(activityId);
            }

            // The security authorisation is handed to the suspend logic, as it is for Start and
            // Resume.
            ExecuteDSF.Suspend(activity, UserInfo.FullName, UserInfo.UserName, this.SecurityAuthBF);

            // No work item regeneration follows, so changes already holds everything this commit
            // writes.
            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.Suspend: Suspended activity '" + activityId.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            if (BehaviourAfterExecutionStateChange(activity, transition))
            {
                changes = GetProcess(activityId, false);
            }

            return 0;
        }

        /// <summary>
        /// Authorised like Suspend. The before-hook is asked about a move to Started, the same
        /// transition Start uses. Work items are not regenerated here either.
        /// </summary>
        public int Resume(Guid activityId, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);
            DSWorkflow.CActivity checkSecurity = null;
            if (activity.IsmRootOIDNull()) checkSecurity = activity; else checkSecurity = ActivityDSF.GetParent(activity);

            string errorMessage =
                "Cannot resume the activity. " + UserInfo.UserName + " does not have sufficient permissions";

            CheckServiceAccessRight(checkSecurity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, checkSecurity.C_OID, true);

            bool refreshDataSet = BehaviourBeforeExecutionStateChange(activity, ExecutionStateEnum.Started);
            ExecutionStateEnum transition = (ExecutionStateEnum)activity.mExecutionState;
            if (refreshDataSet)
            {
                ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
                activity = ds.CActivityTable.FindByC_OID(activityId);
            }

            // The state change runs on the reloaded row when the hook asked for a refresh.
            ExecuteDSF.Resume(activity, UserInfo.FullName, UserInfo.UserName, this.SecurityAuthBF);

            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.Resume: Resumed activity '" + activityId.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            if (BehaviourAfterExecutionStateChange(activity, transition))
            {
                changes = GetProcess(activityId, false);
            }

            return 0;
        }

        /// <summary>
        /// Authorised like Suspend, but work items are regenerated after the change, as in Start
        /// and Complete.
        /// </summary>
        public int Terminate(Guid activityId, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);
            DSWorkflow.CActivity checkSecurity = null;
            if (activity.IsmRootOIDNull()) checkSecurity = activity; else checkSecurity = ActivityDSF.GetParent(activity);

            string errorMessage =
                "Cannot terminate the activity. " + UserInfo.UserName + " does not have sufficient permissions";

            CheckServiceAccessRight(checkSecurity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, checkSecurity.C_OID, true);

            bool refreshDataSet = BehaviourBeforeExecutionStateChange(activity, ExecutionStateEnum.Terminated);
            ExecutionStateEnum transition = (ExecutionStateEnum)activity.mExecutionState;
            if (refreshDataSet)
            {
                ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);
                activity = ds.CActivityTable.FindByC_OID(activityId);
            }

            // The change is committed below together with the regenerated work items.
            ExecuteDSF.Terminate(activity, UserInfo.FullName, UserInfo.UserName);

            changes = (DSWorkflow)ds.GetChanges();

            RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.Terminate: Terminated activity '" + activityId.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            if (BehaviourAfterExecutionStateChange(activity, transition))
            {
                changes = GetProcess(activityId, false);
            }

            return 0;
        }

        /// <summary>
        /// Same steps as Start, applied to a subtree through ExecuteDSF.StartHierarchy. Three flags
        /// choose which current states get restarted. Every exception, including permission
        /// failures and behaviour vetoes, is caught and turned into false, with errorMsg holding
        /// the exception message.
        /// </summary>
        public bool StartHierarchy(Guid activityOID, bool startNotStarted, bool startCompleted, bool startTerminated, out string errorMsg)
        {
            bool result = true;
            errorMsg = string.Empty;
            try
            {
                DSWorkflow ds = WorkflowDataFacade.GetProcess(activityOID, true, this.UserInfo.UserName);
                DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityOID);
                if (activity == null) throw new ObjectNotFoundException("Activity not found", activityOID);

                string errorMessage =
                    "Cannot start the activity. " + UserInfo.UserName + " does not have sufficient permissions";

                CheckServiceAccessRight(activity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, activity.C_OID, true);

                ExecutionStateEnum transition = (ExecutionStateEnum)activity.mExecutionState;
                bool refreshDataSet = BehaviourBeforeExecutionStateChange(activity, ExecutionStateEnum.Started);
                if (refreshDataSet)
                {
                    ds = WorkflowDataFacade.GetProcess(activityOID, true, this.UserInfo.UserName);
                    activity = ds.CActivityTable.FindByC_OID(activityOID);
                }
                // startNotStarted, startCompleted and startTerminated are passed straight on and
                // select which activities in the subtree are restarted.
                ExecuteDSF.StartHierarchy(activity, UserInfo.FullName, UserInfo.UserName, this.SecurityAuthBF, startNotStarted, startCompleted, startTerminated);

                RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);

                StartTransaction();
                try
                {
                    WorkflowDataFacade.CommitChanges(ds);
                    CommitTransaction();
                    Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.StartHierarchy: Started activity '" + activityOID.ToString() + "'");

                }
                catch (Exception ex)
                {
                    RollbackTransaction();
                    throw;
                }
                // No dataset is returned here, so the after-hook's refresh flag has nothing to
                // update.
                BehaviourAfterExecutionStateChange(activity, transition);
            }
            catch (Exception ex)
            {
                // Also reached after a rolled-back commit, because the inner catch rethrows into
                // this one.
                result = false;
                errorMsg = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Same steps as Complete, applied to a subtree through ExecuteDSF.CompleteHierarchy. All
        /// exceptions are turned into false plus errorMsg, and the behaviour hooks run before and
        /// after.
        /// </summary>
        public bool CompleteHierarchy2(Guid activityOID, out string errorMsg)
        {
            bool result = true;
            errorMsg = string.Empty;
            try
            {
                DSWorkflow ds = WorkflowDataFacade.GetProcess(activityOID, true, this.UserInfo.UserName);
                DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityOID);
                if (activity == null) throw new ObjectNotFoundException("Activity not found", activityOID);

                string errorMessage =
                    "Cannot complete the activity. " + UserInfo.UserName + " does not have sufficient permissions";

                CheckServiceAccessRight(activity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, activity.C_OID, true);

                ExecutionStateEnum transition = (ExecutionStateEnum)activity.mExecutionState;
                bool refreshDataSet = BehaviourBeforeExecutionStateChange(activity, ExecutionStateEnum.Completed);
                if (refreshDataSet)
                {
                    ds = WorkflowDataFacade.GetProcess(activityOID, true, this.UserInfo.UserName);
                    activity = ds.CActivityTable.FindByC_OID(activityOID);
                }
                // The single-argument overload is used here. Its result does not stop the commit
                // below.
                ExecuteDSF.CompleteHierarchy(activity, UserInfo.FullName, UserInfo.UserName);

                RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);

                StartTransaction();
                try
                {

                    WorkflowDataFacade.CommitChanges(ds);
                    CommitTransaction();
                    Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.CompleteHierarchy: Completed activity '" + activityOID.ToString() + "'");

                }
                catch (Exception ex)
                {
                    RollbackTransaction();
                    throw;
                }
                // Runs only after a successful commit, since a failure jumps to the catch below.
                BehaviourAfterExecutionStateChange(activity, transition);
            }
            catch (Exception ex)
            {
                result = false;
                errorMsg = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Complete a hierarchy
        /// </summary>
        /// <param name="parentActivityId"></param>
        /// <param name="message"></param>
        /// <returns>True if everything, false if some activities could not be completed </returns>
        public bool CompleteHierarchy(Guid parentActivityId, out string message)
        {
            // Reports a missing activity, missing permission or partial completion through the
            // return value and message, without throwing. No behaviour hook is consulted. A commit
            // failure is also turned into false, with the exception message.
            bool result = true;
            message = string.Empty;

            DSWorkflow ds = WorkflowDataFacade.GetProcess(parentActivityId, true, this.UserInfo.UserName);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(parentActivityId);
            if (activity == null)
            {
                message = "Activity not found " + parentActivityId.ToString();
                return false;
            }

            string errorMessage = "Cannot complete the activity. " + UserInfo.UserName + " does not have sufficient permissions";

            // false as the last argument makes the check return false instead of throwing.
            result = CheckServiceAccessRight(activity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, activity.C_OID, false);
            if (!result)
            {
                message = errorMessage;
                return false;
            }

            // When ExecuteDSF reports that some activities could not be completed, nothing at all
            // is committed, and message carries its explanation.
            result = ExecuteDSF.CompleteHierarchy(activity, UserInfo.FullName, UserInfo.UserName, out message);
            if (!result)
                return false;

            RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.CompleteHierarchy: Completed activity '" + parentActivityId.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                message = ex.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Copies the selected data item rows from the caller's dataset onto the stored process,
        /// calls PushDataItemValuesToUsers on the activity, commits and returns 0. An empty id list
        /// returns 1 without loading anything, and changes stays null.
        /// </summary>
        public int UpdateDataItems(Guid activityId, DSWorkflow dsDataItems, Guid[] dataItemIds, out DSWorkflow changes)
        {
            changes = null;

            // 1 tells the caller that nothing was done; 0 below means the update was committed.
            if (dataItemIds.Length == 0) return 1;

            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, false, string.Empty);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);

            DSWorkflow.CDataItem[] dataItems = new DSWorkflow.CDataItem[dataItemIds.Length];

            // FindByC_OID returns null for an id that is not in dsDataItems, so that slot of
            // dataItems is null.
            for (int ii = 0; ii < dataItemIds.Length; ii++)
                dataItems[ii] = dsDataItems.CDataItemTable.FindByC_OID(dataItemIds[ii]);

            // A checked-out activity refuses updates. The exception text names the project id and
            // the first requested data item.
            if (ActivityDSF.IsCheckedOut(activity))
            {
                DSWorkflow.CProjectInfo projectInfo = ProjectInfoDSF.GetProjectInfo(ds);
                string jobId = string.Empty;
                if (projectInfo != null)
                    jobId = projectInfo.mId;
                string dataItemName = string.Empty;
                if (dataItems.Length > 0)
                    dataItemName = dataItems[0].mName ?? string.Empty;
                throw new WorkflowException("Can't update data items when job offline, job id " + jobId + ", " + dataItemName, activityId);
            }


            // The update is made on the stored process loaded above, not on the caller's dataset.
            ActivityDSF.UpdateDataItems(ds, activity, dataItems);
            // Runs before GetChanges, so whatever it changes is returned to the caller and
            // committed in the same transaction.
            ActivityDSF.PushDataItemValuesToUsers(activity);

            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.UpdateDataItems: Updated data items for activity '" + activityId.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return 0;
        }

        /// <summary>
        /// Marks a finish-to-start flow between two activities of one process so that its successor
        /// can start. It stamps the flow's change time, regenerates work items and commits. Empty
        /// ids return false. A missing flow or another dependency type writes nothing, yet still
        /// returns true.
        /// </summary>
        public bool NotifySuccessor(Guid predecessorId, Guid successorId)
        {
            if (predecessorId == Guid.Empty || successorId == Guid.Empty) return false;
            // Loaded through the public GetProcess, so ProcessRetrieved hooks run on this dataset.
            // Both activities must belong to the predecessor's process.
            DSWorkflow ds = GetProcess(predecessorId, true);
            DSWorkflow.CActivity predecessor = ds.CActivityTable.FindByC_OID(predecessorId);
            DSWorkflow.CActivity successor = ds.CActivityTable.FindByC_OID(successorId);

            if (predecessor == null) throw new ObjectNotFoundException("Activity not found", predecessorId);
            if (successor == null) throw new ObjectNotFoundException("Activity not found", successorId);

            DSWorkflow.AFlow flow = FlowDSF.FindFlow(predecessor, successor);
            // Only a FinishToStart flow is changed; any other dependency type is left as it is.
            if (flow != null && flow.mDependencyType == (int)DependencyTypeEnum.FinishToStart)
            {
                flow.mSuccessorCanStart = true;
                // Uses local time, not UTC.
                flow.mLastChangedTime = DateTime.Now;
                // The successor may now be able to start, so work items are regenerated before the
                // commit.
                RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);
                StartTransaction();
                try
                {
                    WorkflowDataFacade.CommitChanges(ds);
                    CommitTransaction();

                }
                catch (Exception ex)
                {
                    RollbackTransaction();
                    throw;
                }
            }

            return true;
        }

        #endregion Execute
        #region Update and Add methods

        /// <summary>
        /// Updates name, long name, comment and status. An offline activity returns -1 without
        /// throwing, where UpdateActivity2 throws. Returns 0 after a successful commit.
        /// </summary>
        public int UpdateActivity(Guid activityId, string name, string longName, string comment, string status, out DSWorkflow changes)
        {
            changes = null;
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, false, string.Empty);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);

            // changes stays null in this case.
            if (ActivityDSF.IsCheckedOut(activity)) return -1;

            bool updateCommentOnRootAndWIActivities = BxContext.GetBoolValueFromAppSettings(UpdateCommentOnRootAndWorkItemActivitiesKey, false);
            // For example, with the setting on and comment 'ok', the activity first gets ''
            // through UpdateUserEditableAttributes. It gets 'ok' back only if it is the root, a
            // direct child of the root, or can hold a work item.
            string commentActivity = updateCommentOnRootAndWIActivities ? string.Empty : comment;

            ActivityDSF.UpdateUserEditableAttributes(activity, name, longName, commentActivity, status);

            // Update comment on all root and workitem activities.
            if (updateCommentOnRootAndWIActivities)
            {
                foreach (DSWorkflow.CActivity a in ds.CActivityTable)
                {
                    // Root rows short-circuit on IsmRootOIDNull before the first parent relation
                    // is read.
                    if (a.IsmRootOIDNull() || (a.rRParentSet()[0].rParent == a.mRootOID) || a.mCanHaveWorkItem)
                    {
                        a.mComment = comment;
                    }
                }
            }

            // Taken after the comment propagation, so the returned changes include those rows.
            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {

                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.UpdateActivity: Updated activity '" + activity.C_OID.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return 0;
        }

        /// <summary>
        /// A null argument leaves the matching field unchanged, so callers pass only what they want
        /// to change. An offline activity throws WorkflowException.
        /// </summary>
        public int UpdateActivity2(Guid activityId, string name, string longName, string comment, string status, string icon, string clrType, string config, out DSWorkflow changes)
        {

            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, false, string.Empty);

            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);

            if (ActivityDSF.IsCheckedOut(activity))
                throw new WorkflowException("Cannot update an activity that is offline", activityId);

            bool updateCommentOnRootAndWIActivities = BxContext.GetBoolValueFromAppSettings(UpdateCommentOnRootAndWorkItemActivitiesKey, false);
            string commentActivity = updateCommentOnRootAndWIActivities ? string.Empty : comment;

            // BeginEdit and EndEdit group the field assignments into one row edit.
            activity.BeginEdit();

            // A non-null comment writes commentActivity, which is '' when the comment setting is
            // on. The loop below then applies the real comment to matching activities.
            if (comment != null) activity.mComment = commentActivity;
            if (name != null) activity.mName = name;
            if (longName != null) activity.mLongName = longName;
            if (status != null) activity.mStatus = status;
            if (icon != null) activity.mIcon = icon;
            if (clrType != null) activity.mCLRType = clrType;
            if (config != null) activity.mConfig = config;

            activity.EndEdit();

            // Update comment on all root and workitem activities.
            if (updateCommentOnRootAndWIActivities)
            {
                foreach (DSWorkflow.CActivity a in ds.CActivityTable)
                {
                    if (a.IsmRootOIDNull() || (a.rRParentSet()[0].rParent == a.mRootOID) || a.mCanHaveWorkItem)
                    {
                        a.mComment = comment;
                    }
                }
            }

            // Taken after the propagation, so changes includes every row given the comment.
            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.UpdateActivity2: Updated activity 2 '" + activity.C_OID.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return 0;
        }

        /// <summary>
        /// Moves an activity among its siblings by swapping it with a neighbour |delta| times. For
        /// example, delta -2 swaps twice toward the start. If a swap fails part way, false is
        /// returned and nothing is committed. delta 0 still commits whatever FixProcessOrder
        /// changed.
        /// </summary>
        public bool MoveActivity(Guid activityOID, int delta, out DSWorkflow changes)
        {
            changes = null;
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityOID, false, this.UserInfo.UserName);
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityOID);
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityOID);

            DSWorkflow.CActivity parent = ActivityDSF.GetParent(activity);
            // A root has no parent, and its ordering is then left untouched.
            if (parent != null) ActivityDSF.FixProcessOrder(parent);

            //go forward or backward
            int go = 1;
            // The sign of delta picks the direction; the number of swaps is its absolute value.
            if (delta < 0) go = -1;

            for (int ii = 1; (ii <= Math.Abs(delta)); ii++)
            {
                // Returns false for the first swap that fails, for example at the first or last
                // sibling. The swaps already made are dropped, because nothing has been committed
                // yet.
                if (!ActivityDSF.FindRelativeSiblingAndSwapOrder(activity, go)) return false;
            }
            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {

                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.MoveActivity: moved activity '" + activityOID.ToString() + "' with delta " + delta.ToString());

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return true;
        }

        /// <summary>
        /// Updates the editable project attributes and, only when either icon differs ignoring
        /// case, the icons as well. Throws when the project info is missing, and returns 0 after
        /// the commit.
        /// </summary>
        public int UpdateProjectInfo(Guid projectInfoId, string id, string name, string targetName, string targetId, Guid targetOID, Guid externalOID, string orderId, string customerName, string customerId, string location, string description, string status, string icon, string offlineIcon, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProjectInfo(projectInfoId);

            DSWorkflow.CProjectInfo projectInfo = ds.CProjectInfoTable.FindByC_OID(projectInfoId);
            if (projectInfo == null) throw new ObjectNotFoundException("Project info not found", projectInfoId);

            ProjectInfoDSF.UpdateUserEditableAttributes(projectInfo, id, name, targetName, targetId, targetOID, externalOID, orderId, customerName, customerId, location, description, status);

            // The comparison ignores case, so 'Job.png' against 'job.png' counts as unchanged, and
            // UpdateIcons is skipped.
            if (string.Compare(projectInfo.mIcon, icon, true) != 0 ||
                string.Compare(projectInfo.mOfflineIcon, offlineIcon, true) != 0)
            {
                ProjectInfoDSF.UpdateIcons(projectInfo, icon, offlineIcon);
            }

            // Contains only the project info fields that actually changed.
            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.UpdateProjectInfo: Updated project info '" + projectInfo.C_OID.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return 0;
        }

        public void UpdateProjectInfoCreatedDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
        {
            UpdateProjectInfoDateInternal(projectInfoId, date, "mCreatedDate", out changes);
        }

        public void UpdateProjectInfoStartDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
        {
            UpdateProjectInfoDateInternal(projectInfoId, date, "mStartDate", out changes);
        }

        public void UpdateProjectInfoCompletionDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
        {
            UpdateProjectInfoDateInternal(projectInfoId, date, "mCompletionDate", out changes);
        }

        public void UpdateProjectInfoVerificationDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
        {
            UpdateProjectInfoDateInternal(projectInfoId, date, "mVerificationDate", out changes);
        }


        /// <summary>
        /// One setter for the four date fields, chosen by attribute name. An unknown name changes
        /// nothing, but a commit still runs.
        /// </summary>
        private void UpdateProjectInfoDateInternal(Guid projectInfoId, DateTime date, string attributeName, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProjectInfo(projectInfoId);

            DSWorkflow.CProjectInfo projectInfo = ds.CProjectInfoTable.FindByC_OID(projectInfoId);
            if (projectInfo == null) throw new ObjectNotFoundException("Project info not found", projectInfoId);

            bool clearDate = false; //e.g. string.Empty in the XML
            // Any date within one day of DateTime.MinValue means 'clear'. MinValue plus 1 day
            // gives Days = 1 and clears; MinValue plus 2 days is stored.
            if (((date - DateTime.MinValue).Days <= 1)) clearDate = true;

            switch (attributeName)
            {
                case "mCreatedDate":
                    // The created date is always written exactly as given. The clear rule applies
                    // only to the three nullable dates below.
                    projectInfo.mCreatedDate = date;
                    break;

                case "mStartDate":
                    if (clearDate)
                        projectInfo.SetmStartDateNull();
                    else
                        projectInfo.mStartDate = date;
                    break;

                case "mCompletionDate":
                    if (clearDate)
                        projectInfo.SetmCompletionDateNull();
                    else
                        projectInfo.mCompletionDate = date;
                    break;

                case "mVerificationDate":
                    if (clearDate)
                        projectInfo.SetmVerificationDateNull();
                    else
                        projectInfo.mVerificationDate = date;
                    break;
            }

            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.UpdateProjectInfoDate: Updated project info '" + projectInfo.C_OID.ToString() + "'");
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Sets or clears the on-hold flag and note, and writes an audit entry on the root. The
        /// project info is read once only to find its root activity, then read again through that
        /// root, so the audit row can be attached to the same dataset.
        /// </summary>
        public void UpdateProjectInfoOnHold(Guid projectInfoId, bool onHold, string onHoldNote, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProjectInfo(projectInfoId);

            DSWorkflow.CProjectInfo projectInfo = ds.CProjectInfoTable.FindByC_OID(projectInfoId);
            if (projectInfo == null) throw new ObjectNotFoundException("Project info not found.", projectInfoId);

            // Reloads through the root activity, so both the project info and the root row sit in
            // one dataset.
            ds = WorkflowDataFacade.GetActivity(projectInfo.mRootActivityOID, false);

            projectInfo = ds.CProjectInfoTable.FindByC_OID(projectInfoId);
            // The project info must appear in its own root's dataset; otherwise it is reported as
            // invalid.
            if (projectInfo == null) throw new ObjectNotFoundException("Project info invalid, the mRootActivityOID not valid.", projectInfoId);

            var rootActivity = ds.CActivityTable.FindByC_OID(projectInfo.mRootActivityOID);
            if (rootActivity == null) throw new ObjectNotFoundException("Project info invalid, the mRootActivityOID not valid.", projectInfoId);

            // Fields are assigned only when they differ, so an unchanged value leaves no pending
            // change. The audit entry below is logged either way.
            if (projectInfo.mOnHold != onHold)
                projectInfo.mOnHold = onHold;

            // Compared with case, so 'Note' against 'note' counts as a change.
            if (string.Compare(projectInfo.mOnHoldNote, onHoldNote, false) != 0)
                projectInfo.mOnHoldNote = onHoldNote;

            // Taken before the audit log row is added, so the caller does not receive that row.
            changes = (DSWorkflow)ds.GetChanges();

            // The event description carries the note only when setting on hold; clearing logs an
            // empty description.
            string eventName = onHold ? "On Hold set" : "On Hold cleared";
            string eventDescription = onHold ? onHoldNote : string.Empty;

            AuditLogEntryDSF.LogEvent(rootActivity, eventName, UserInfo.FullName, UserInfo.UserName, eventDescription);

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.UpdateProjectInfoOnHold: Updated project info on hold '" + projectInfo.C_OID.ToString() + "'");
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Requires the BX_WF_ADM service. Writes category, version and the active flag onto the
        /// template's project info. The first loaded row must be a template root with project info.
        /// </summary>
        public void UpdateTemplateAdministrationInfo(Guid activityId, string category, string version, bool isActive)
        {
            string errorMessage =
                "Cannot update template information. " +
                this.UserInfo.UserName + " does not have sufficient permissions.";

            CheckServiceAccessRight("BX_WF_ADM", UserInfo.UserName, errorMessage, Guid.Empty, true);

            DSWorkflow ds = WorkflowDataFacade.GetActivity(activityId, true);

            // An empty load means the id is unknown.
            if (ds.CActivityTable.Rows.Count == 0) throw new ObjectNotFoundException("Template not found", activityId);

            // Only the first row is examined, so the activity loaded for activityId is expected to
            // come first.
            DSWorkflow.CActivity root = ds.CActivityTable.Rows[0] as DSWorkflow.CActivity;

            if (root.rCProjectInfo == null) throw new ObjectNotFoundException("Template's project info not found", activityId);
            // A process instance is rejected with ObjectNotFoundException, so only templates carry
            // this administration info.
            if (!root.rCProjectInfo.mIsTemplate) throw new ObjectNotFoundException("Activity is not a template", activityId);

            root.rCProjectInfo.mTemplateVersion = version;
            root.rCProjectInfo.mTemplateCategory = category;
            root.rCProjectInfo.mTemplateActive = isActive;

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.UpdateTemplateAdministrationInfo: Updated template administration info '" + activityId.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Finds the work item in the caller's dataset and reloads the stored copy through its
        /// activity. Offline activities are refused. The user-editable fields are copied from the
        /// client row onto the stored row, and the change is committed. Returns 0.
        /// </summary>
        public int UpdateWorkItemComment(DSWorkflow dsWorkItem, Guid workItemId, out DSWorkflow changes)
        {
            DSWorkflow.AWorkItem workItem = dsWorkItem.AWorkItemTable.FindByC_OID(workItemId);
            if (workItem == null) throw new ObjectNotFoundException("Work item not found in dataset ", workItemId);

            // The stored copy is fetched by the work item's activity, and the work item must then
            // be found in that result.
            DSWorkflow ds = WorkflowDataFacade.GetWorkItemForActivity(workItem.rActivity);
            DSWorkflow.AWorkItem srvWorkItem = ds.AWorkItemTable.FindByC_OID(workItemId);
            if (srvWorkItem == null) throw new ObjectNotFoundException("Work item not found ", workItemId);

            if (ActivityDSF.IsCheckedOut(srvWorkItem.rCActivity))
                throw new WorkflowException("Cannot update work item for an activity that is offline", srvWorkItem.rCActivity.C_OID);

            // The client row is only read; every change lands on srvWorkItem in ds.
            WorkItemDSF.UpdateUserEditableAttributes(srvWorkItem, workItem);


            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {

                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.UpdateWorkItem: Updated work item'" + srvWorkItem.C_OID.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return 0;
        }

        #endregion Update and Add methods
        #region Activity Responsible

        /// <summary>
        /// called when assigning a responsible to a role
        /// activities related to that role will be re-assigned
        /// updateReassignedActivities = true(map's values already exists) or false(a mistake has been committed in the map to be corrected)
        /// </summary>
        /// <param name="rootProcessId">activity's root id (process id)</param>
        /// <param name="roleName">role name</param>
        /// <param name="responsibleName">responsible's name</param>
        /// <param name="responsibleId">responsible's id</param>
        /// <param name="updateReassignedActivities"></param>
        public void AssignResponsibleToRole(Guid rootProcessId, string roleName, string responsibleName, string responsibleId, bool updateReassignedActivities, string comment)
        {
            // Refuses a process that has any offline activity, then assigns the role. Depending on
            // the comment setting, the comment is also pushed to root-level and work-item
            // activities. Work items are regenerated and everything is committed.
            DSWorkflow ds = WorkflowDataFacade.GetProcess(rootProcessId, true, responsibleId);

            // Any offline id in the process blocks the whole assignment, not just changes to
            // checked-out activities.
            if (OfflineDSF.GetOfflineIds(ds).Length > 0)
                throw new System.InvalidOperationException("The process has offline activities.");

            bool updateCommentOnRootAndWIActivities = BxContext.GetBoolValueFromAppSettings(UpdateCommentOnRootAndWorkItemActivitiesKey, false);
            // With the setting on, the role assignment gets an empty comment, and the real comment
            // goes to the matching activities below.
            string commentRole = updateCommentOnRootAndWIActivities ? string.Empty : comment;

            // updateReassignedActivities is passed through. It decides whether the no-change
            // shortcut applies and which activities FindActivitiesUsingRole returns.
            AssignResponsibleToRoleInternal(ds, rootProcessId, roleName, responsibleName, responsibleId, updateReassignedActivities, commentRole);

            if (updateCommentOnRootAndWIActivities)
            {
                foreach (DSWorkflow.CActivity activity in ds.CActivityTable)
                {
                    if (activity.IsmRootOIDNull() || (activity.rRParentSet()[0].rParent == activity.mRootOID) || activity.mCanHaveWorkItem)
                        ActivityDSF.UpdateComment(activity, comment);
                }
            }

            // Newly assigned activities receive work items for their new responsible.
            RegenerateWorkItemsInternal(ds, responsibleName, responsibleId);

            StartTransaction();
            try
            {

                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Reassigns activities that may belong to several processes. Each process is loaded once,
        /// work items are regenerated per process, and all processes commit in one transaction.
        /// Returns true only when no per-activity failure was recorded; failures appear in result
        /// as '#id;reason' entries.
        /// </summary>
        public bool ReassignActivities(Guid[] activityIds, string responsibleName, string responsibleId, string comment, out string result)
        {
            // A null or empty responsibleId skips validation. Assigning nobody is then limited by
            // ReassignActivitiesInternal to activities that have not started.
            if (responsibleId != null && responsibleId != String.Empty && responsibleId.Length != 0)
                ValidateUser(responsibleId);

            // assign responsible name and responsible id to all nested activities..

            DSWorkflow[] datasets = ReassignActivitiesInMultipleProcessesInternal(activityIds, responsibleName, responsibleId, comment, out result);

            // Work items for all processes are prepared before the transaction opens.
            foreach (DSWorkflow ds in datasets)
                RegenerateWorkItemsInternal(ds, responsibleName, responsibleId);

            StartTransaction();
            try
            {
                // Either every process is written or, on any failure, all are rolled back.
                foreach (DSWorkflow ds in datasets)
                    WorkflowDataFacade.CommitChanges(ds);

                CommitTransaction();
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            // Per-activity failures do not roll back the others; they only make the result false.
            return result.Length == 0;
        }

        /// <summary>
        /// Changes the due date of each listed activity. Work is grouped by root process, so each
        /// process dataset is loaded once, and all of them are committed together. A due date at or
        /// below DateTime.MinValue clears the date. With ChangeDueDateForRole on, the other
        /// activities sharing a listed activity's default role change too, each role only once.
        /// Per-activity failures are collected, not thrown.
        /// </summary>
        public bool ChangeDueDate(Guid[] activityIds, DateTime dueDate, string comment, out string result)
        {
            if (dueDate < DateTime.MinValue)
                throw new System.InvalidOperationException(dueDate.ToLongDateString() + " is not valid");

            // Role propagation is off unless the ChangeDueDateForRole app setting is true.
            bool changeDueDateForRole = BxContext.GetBoolValueFromAppSettings("ChangeDueDateForRole", false);
            bool updateCommentOnRootAndWIActivities = BxContext.GetBoolValueFromAppSettings(UpdateCommentOnRootAndWorkItemActivitiesKey, false);

            System.Text.StringBuilder failedOp = new System.Text.StringBuilder();

            // Holds exactly the requested activities. It is used to tell listed activities from
            // those reached only through the root or a role.
            DSWorkflow ds4IDs = GetActivitiesByIds(activityIds);

            DSWorkflow.CActivity activity; DSWorkflow.CActivity parentActivity;
            Guid parentId; DSWorkflow ds = null;
            // With the comment setting on, the edited activities get an empty comment, and the
            // real one goes to root-level and work-item activities at the end.
            string commentActivity = updateCommentOnRootAndWIActivities ? string.Empty : comment;
            Dictionary<Guid, DSWorkflow> datasets = new Dictionary<Guid, DSWorkflow>();
            SortedList<Guid, bool> multipleRoleAssignment = new SortedList<Guid, bool>();

            foreach (Guid actIndex in activityIds)
            {
                activity = ds4IDs.CActivityTable.FindByC_OID(actIndex);

                // A root activity groups under its own id, and any other activity under its
                // mRootOID.
                parentId = activity.C_OID;
                if (activity.IsmRootOIDNull() == false) parentId = activity.mRootOID;

                if (!datasets.ContainsKey(parentId))
                {
                    // Loaded through the public GetProcess, so ProcessRetrieved hooks run once per
                    // process.
                    ds = GetProcess(parentId, false);
                    datasets.Add(parentId, ds);
                }
                else
                    ds = datasets[parentId];

                // From here on the process dataset's rows are edited, not the rows of ds4IDs, so
                // the changes are what gets committed.
                activity = ds.CActivityTable.FindByC_OID(actIndex);
                parentActivity = ds.CActivityTable.FindByC_OID(parentId);
                DSWorkflow.CRole rowRole = null;

                if (changeDueDateForRole)
                    rowRole = activity.rCDefaultRole;

                // The root is changed first when it is itself in the list or shares the activity's
                // default role. The date-part check in ModifyDuedate then compares the child
                // against the root's new date. This root change is not audited.
                if (!object.ReferenceEquals(parentActivity, activity) && (ds4IDs.CActivityTable.FindByC_OID(parentId) != null || (rowRole != null && parentActivity.IsrDefaultRoleNull() == false && object.ReferenceEquals(parentActivity.rCDefaultRole, rowRole))))
                    ModifyDuedate(parentActivity, parentActivity, dueDate, commentActivity, ref failedOp, false, rowRole);

                // Only the listed activity's own change is written to the audit log; changes made
                // through the root or a role are not.
                ModifyDuedate(activity, parentActivity, dueDate, commentActivity, ref failedOp, true, rowRole);

                // role : run this bit once for each role affecting this activity (you can propagate only in one level)
                if (rowRole != null)
                {
                    // The SortedList keyed by role id makes sure each role's other activities are
                    // visited once, even when several listed activities share the role.
                    if (multipleRoleAssignment.ContainsKey(rowRole.C_OID) == false)
                    {
                        DSWorkflow.CActivity[] rows = rowRole.rCActivitySet();
                        foreach (DSWorkflow.CActivity row in rows)
                        {
                            // Listed activities and the root are skipped here, because they are
                            // handled in their own iteration or above.
                            if (ds4IDs.CActivityTable.FindByC_OID(row.C_OID) == null && (!object.ReferenceEquals(row, parentActivity)))
                                ModifyDuedate(row, parentActivity, dueDate, commentActivity, ref failedOp, false, rowRole);
                        }
                        multipleRoleAssignment.Add(rowRole.C_OID, true);
                    }
                }


            }

            if (updateCommentOnRootAndWIActivities)
            {
                // The comment is applied after all date changes, so it overrides the empty comment
                // the edited activities received.
                foreach (DSWorkflow ds5 in datasets.Values)
                {
                    ds = ds5;
                    foreach (DSWorkflow.CActivity act in ds.CActivityTable)
                    {
                        if (act.IsmRootOIDNull() || (act.rRParentSet()[0].rParent == act.mRootOID) || act.mCanHaveWorkItem)
                            ActivityDSF.UpdateComment(act, comment);
                    }
                }
            }

            StartTransaction();
            try
            {
                // All process datasets are written in one transaction, so a failure rolls back
                // every process.
                foreach (DSWorkflow ds2 in datasets.Values)
                {
                    ds = ds2;
                    WorkflowDataFacade.CommitChanges(ds);
                }

                CommitTransaction();
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            // Built from failures collected in ModifyDuedate. It is empty when every change was
            // applied.
            result = failedOp.ToString();

            return result.Length == 0;
        }

        /// <summary>
        /// Applies one due-date change, checking the execute service of the parent argument, which
        /// ChangeDueDate always passes as the root. A child may not get a date later than the
        /// root's, and only the date part is compared. The root itself, a root without a due date,
        /// and clearing are always allowed. A refusal is appended to failedOp.
        /// </summary>
        private void ModifyDuedate(DSWorkflow.CActivity activity, DSWorkflow.CActivity parent, DateTime dueDate, string comment, ref System.Text.StringBuilder failedOp, bool addToAuditLog, DSWorkflow.CRole role)
        {
            string errorMessage = UserInfo.UserName + " does not have sufficient permissions to change due-date on this activity";

            //CheckServiceAccessRight has not similiar output with failedOp builder
            if (!CheckServiceAccessRight(parent.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, parent.C_OID, false))
            {
                // A missing permission is recorded against the parent's id, and the activity stays
                // unchanged.
                LogFailedOperation(ref failedOp, parent.C_OID, errorMessage);
                return;
            }
            //dueDate(activity) must be <= parent.duedate, but 'exception' is its RootRoot so no need to check the root's parent
            bool canModifyDueDate = false;

            // Clearing, or changing the root itself, skips the comparison with the root's date.
            if (dueDate <= DateTime.MinValue || object.ReferenceEquals(parent, activity))
                canModifyDueDate = true;
            else
            {
                // A root without a due date puts no limit on its children.
                if (parent.IsmDueDateNull())
                    canModifyDueDate = true;
                else
                    //only compare date part!!// .Date = Convert(Date, ..)
                    canModifyDueDate = (dueDate.Date <= parent.mDueDate.Date);
            }

            if (canModifyDueDate)
            {
                // A date at or below MinValue stores a null due date.
                if (dueDate <= DateTime.MinValue)
                    activity.SetmDueDateNull();
                else
                    activity.mDueDate = dueDate;

                // The comment is written on every applied change, audited or not.
                ActivityDSF.UpdateComment(activity, comment);

                if (addToAuditLog)
                {
                    // The audit text includes the due date's default string form. With a role, the
                    // entry says the whole role was set.
                    string log = "Set to: " + dueDate + ". " + comment;
                    if (role != null)
                    {
                        log = "All in role " + role.mName + " set to: " + dueDate + ". " + comment;
                    }

                    AuditLogEntryDSF.LogEvent(activity, "Change due-date", UserInfo.FullName, UserInfo.UserName, log);
                }

                System.Diagnostics.Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                    "WorkflowBF.UpdateDueDate: Changed duedate on activity '" + activity.C_OID.ToString() + "'");
            }
            else
                LogFailedOperation(ref failedOp, activity.C_OID, "Due-date must be before or equals parents' due-date");
        }

        #endregion Activity Responsible
        #region Add
        /// <summary>
        /// Persists an activity the caller has already added to dsActivity. A root is authorised by
        /// its own service and a child by its parent's, and the parent must not be offline. After
        /// the first commit the process is reloaded, work items are regenerated against the stored
        /// data, and both writes share one transaction. Returns 0.
        /// </summary>
        public int AddActivity(DSWorkflow dsActivity, Guid activityId, out DSWorkflow changes)
        {
            DSWorkflow ds = dsActivity;

            DSWorkflow.CActivity activity = dsActivity.CActivityTable.FindByC_OID(activityId);
            DSWorkflow.CActivity checkSecurity = null;
            // The check target is also the row tested for offline state below.
            if (activity.IsmRootOIDNull()) checkSecurity = activity; else checkSecurity = ActivityDSF.GetParent(activity);
            string errorMessage =
                "Cannot add activity. ";

            CheckServiceAccessRight(checkSecurity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, checkSecurity.C_OID, true);

            // The parent being checked out blocks the add, whatever the new activity's own state
            // is.
            if (ActivityDSF.IsCheckedOut(checkSecurity))
                throw new WorkflowException("Cannot add an activity to an activity that is offline", activityId);

            // Pull data item values from linked data items in the parent process.
            ActivityDSF.PullDataItemValuesFromProducers(activity);

            // The audit entry is part of dsActivity, so it is committed with the activity.
            AuditLogEntryDSF.LogEvent(activity, "Create", UserInfo.FullName, UserInfo.UserName, "");

            // Called before GetChanges, so whatever it changes is returned to the caller and
            // committed.
            ExecuteDSF.TriggerIncomingFlows(activity);

            // Taken before the reload, so it describes the caller's dataset, not the reloaded
            // process.
            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                // AcceptChanges keeps rows that are already written from being picked up again if
                // dsActivity is committed later.
                ds.AcceptChanges();

                // The reload uses the new activity's responsible as its third argument and
                // includes work items, so regeneration sees the current stored state.
                ds = WorkflowDataFacade.GetProcess(activityId, true, activity.mResponsibleId);

                RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);

                // Writes only the work item and worklist changes produced by regeneration.
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.AddActivity: Added activity '" + activityId.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return 0;
        }
        #endregion Add

        #region Delete

        /// <summary>
        /// Deletes an online activity after checking the execute service of the root or the parent.
        /// The deletion is committed, then work items are regenerated on the same dataset and
        /// committed again in the same transaction. Returns 0.
        /// </summary>
        public int DeleteActivity(Guid activityId, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetProcess(activityId, true, this.UserInfo.UserName);

            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) throw new ObjectNotFoundException("Cannot find activity", activityId);
            // An offline activity is refused before the permission check.
            if (ActivityDSF.IsCheckedOut(activity))
                throw new WorkflowException("Cannot delete an activity that is offline", activityId);

            DSWorkflow.CActivity checkSecurity = null;
            if (activity.IsmRootOIDNull()) checkSecurity = activity; else checkSecurity = ActivityDSF.GetParent(activity);

            string errorMessage =
                "Cannot delete activity " + activity.mName + ". ";

            CheckServiceAccessRight(checkSecurity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, checkSecurity.C_OID, true);

            // Marks the rows deleted in the dataset; nothing is written until CommitChanges.
            ActivityDSF.Delete(activity);

            // Holds the deleted rows, taken before any work item changes.
            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {

                WorkflowDataFacade.CommitChanges(ds);
                // AcceptChanges removes the deleted rows from the dataset, so the second commit
                // carries only work item changes.
                ds.AcceptChanges();

                // Work items are regenerated without the deleted activity.
                RegenerateWorkItemsInternal(ds, UserInfo.FullName, UserInfo.UserName);

                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.DeleteActivity: Deleted activity '" + activityId.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return 0;
        }

        /// <summary>
        /// Adds a named data item to an activity. If rProducing is empty, only the activity is
        /// loaded. Otherwise the whole process is loaded, so that the producing item can be found
        /// and its value pulled into the new consuming item. A duplicate name on the activity is
        /// rejected. Returns the new item's id.
        /// </summary>
        public Guid AddDataItem(Guid activityOID, string name, string description, UsageTypeEnum usageType, bool visibleToChildren, bool requiredIn, bool requiredOut, object dataItemvalue, string displayValue, Guid rProducing, out DSWorkflow changes)
        {
            DSWorkflow ds = null;
            if (rProducing == Guid.Empty)
                ds = WorkflowDataFacade.GetActivity(activityOID, true);
            else
                ds = WorkflowDataFacade.GetProcess(activityOID, false, string.Empty);

            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityOID);
            string errorMessage =
                "Cannot add data item. ";

            // Throws before any row is created when the user lacks the activity's execute service.
            CheckServiceAccessRight(activity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, activityOID, true);

            // A checked-out activity cannot receive data items.
            if (ActivityDSF.IsCheckedOut(activity))
                throw new WorkflowException("Cannot add a data to an activity that is offline", activityOID);

            DSWorkflow.CDataItem rProducingRow = null;
            if (rProducing != Guid.Empty)
            {
                // The producing item must be in the loaded process; otherwise WorkflowException is
                // thrown.
                rProducingRow = ds.CDataItemTable.FindByC_OID(rProducing);
                if (rProducingRow == null)
                    throw new WorkflowException("Could not find the producting data item", rProducing);
            }

            DSWorkflow.CDataItem dataItemRow = DataItemDSF.FindNamedDataItem(activity, name);
            // Names are unique per activity; a second item with the same name is refused.
            if (dataItemRow != null) throw new WorkflowException("Cannot add duplicate data item to activity", activityOID);

            // Wrap dataItemValue in a context property to get its type id and string value for storing in the database.
            ContextProperty dataValue = new ContextProperty("Dummy", dataItemvalue);

            // The type id and string form come from the ContextProperty wrapper; its 'Dummy' name
            // is not passed on.
            DSWorkflow.CDataItem dataItem = DataItemDSF.Create(ds, name, description, usageType, requiredIn, requiredOut, visibleToChildren, dataValue.TypeId, dataValue.ValueAsString, displayValue, activity, rProducingRow);

            // If we are adding a consuming data item we need to fetch the producing value to this data item
            if (rProducing != Guid.Empty)
                ActivityDSF.PullDataItemValuesFromProducers(activity);

            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {
                // changes was taken above, so it includes any value pulled from the producer.
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.AddDataItem: Added data item '" + dataItem.C_OID.ToString() + "'");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return dataItem.C_OID;
        }

        /// <summary>
        /// Marks one data item row deleted and commits it. The id must be in the dataset loaded for
        /// the activity; otherwise WorkflowException is thrown.
        /// </summary>
        public void DeleteDataItem(Guid activityOID, Guid dataItemOID, out DSWorkflow changes)
        {
            DSWorkflow ds = WorkflowDataFacade.GetActivity(activityOID, true);

            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityOID);
            string errorMessage =
                "Cannot delete data item. ";

            // Throws when the user lacks the activity's execute service.
            CheckServiceAccessRight(activity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, activityOID, true);

            if (ActivityDSF.IsCheckedOut(activity))
                throw new WorkflowException("Cannot delete a data item from an activity that is offline", activityOID);

            DSWorkflow.CDataItem dataItem = ds.CDataItemTable.FindByC_OID(dataItemOID);
            if (dataItem == null) throw new WorkflowException("Could not find data item to delete", dataItemOID);

            // Delete marks the row, and the commit below removes it from storage.
            dataItem.Delete();

            changes = (DSWorkflow)ds.GetChanges();

            StartTransaction();
            try
            {

                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.DeleteDataItem: Deleted data item '" + dataItemOID.ToString() + "'");

            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }
        }

        #endregion Delete
        #region Offline

        /// <summary>
        /// Takes the given activities of a workflow process offline
        /// </summary>
        /// <param name="rootActivityOID"></param>
        /// <param name="activityOIDs"></param>
        /// <returns></returns>
        public DSWorkflow CheckOutActivities(Guid rootActivityOID, Guid[] activityOIDs, bool useOfflineId, Guid offlineId)
        {
            // Takes activities offline. Any that have not started are started through Start, with
            // its own checks and commit; activities already started only get the permission check.
            // The process is reloaded if anything was started, CanCheckOutProcess validates, each
            // activity becomes CheckedOut under one shared offline id, and the committed dataset
            // is returned.
            DSWorkflow ds = WorkflowDataFacade.GetProcess(rootActivityOID, true, null);

            DSWorkflow.CActivity rootActivity = ds.CActivityTable.FindByC_OID(rootActivityOID);
            if (rootActivity == null) throw new ObjectNotFoundException("The activity was not found", rootActivityOID);

            bool refreshDataSet = false;
            foreach (Guid activityOID in activityOIDs)
            {
                DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityOID);
                if (activity == null) throw new ObjectNotFoundException("The activity was not found in the process", activityOID);

                // Anything other than Started, including NotStarted and Suspended, is run through
                // Start first.
                if (activity.mExecutionState != (int)ExecutionStateEnum.Started)
                {
                    DSWorkflow dsDummy;
                    // Start opens and commits its own transaction before this method opens one, so
                    // the activity stays started even if the checkout below fails.
                    Start(activity.C_OID, out dsDummy);

                    // The local dataset no longer matches storage after Start, so it is reloaded
                    // below.
                    refreshDataSet = true;
                }
                else
                {

                    string errorMessage =
                        "Cannot start the activity '" + activity.mLongName + "', " + UserInfo.UserName + " does not have sufficient permissions";

                    // Activities that are already started still need the user's execute service to
                    // go offline.
                    CheckServiceAccessRight(activity.mExecuteAccessServiceId, UserInfo.UserName, errorMessage, activity.C_OID, true);
                }
            }
            if (refreshDataSet)
            {
                // The reload picks up the states that Start committed.
                ds = WorkflowDataFacade.GetProcess(rootActivityOID, true, null);
                rootActivity = ds.CActivityTable.FindByC_OID(rootActivityOID);
                if (rootActivity == null) throw new ObjectNotFoundException("The activity was not found", rootActivityOID);
            }

            // With useOfflineId false a new id is generated; otherwise the caller's id is reused.
            if (!useOfflineId)
                offlineId = Guid.NewGuid();

            string errorMessageOut;
            // The checkout validation receives the requested activities, the offline id and the
            // current user name.
            OfflineDSF.CanCheckOutProcess(ds, rootActivity, activityOIDs, useOfflineId, offlineId, UserInfo.UserName, true, true, out errorMessageOut);

            foreach (Guid activityOID in activityOIDs)
            {
                DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityOID);
                // Every requested activity shares the same offline id, which is how check-in later
                // finds them.
                activity.mExecutionState = (int)ExecutionStateEnum.CheckedOut;
                activity.mOfflineId = offlineId;
            }

            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();

                // The project info's offline id is set after the commit and then accepted. It
                // appears in the returned dataset but is not written by this commit.
                DSWorkflow.CProjectInfo rootProject = rootActivity.rCProjectInfo;
                rootProject.mOfflineId = offlineId;

                ds.AcceptChanges();
                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.CheckOutActivities: Took offline " + activityOIDs.Length.ToString() + " activities");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Merges the offline cache back into the stored process, through CheckInActivitiesInternal
        /// with checkIn true.
        /// </summary>
        public DSWorkflow CheckInActivities(Guid rootActivityOID, DSWorkflow offlineCache)
        {
            return CheckInActivitiesInternal(rootActivityOID, offlineCache, "WorkflowBF.CheckInActivities: ", true);
        }

        /// <summary>
        /// Uses the same path as check-in with checkIn false, so the offline cache is discarded.
        /// </summary>
        public DSWorkflow DiscardCheckedOutActivities(Guid rootActivityOID, DSWorkflow offlineCache)
        {
            return CheckInActivitiesInternal(rootActivityOID, offlineCache, "WorkflowBF.DiscardCheckedOutActivities: ", false);
        }

        /// <summary>
        /// Brings an offline cache back. The cache must hold exactly one project info. An empty
        /// offline id means the cache is a new process created offline: its activities are marked
        /// Started and it is imported as a fresh instance. Otherwise the stored process is loaded,
        /// CanCheckInProcess validates against the sorted offline ids, and CheckInProcess merges
        /// (checkIn true) or discards (false) before the commit.
        /// </summary>
        private DSWorkflow CheckInActivitiesInternal(Guid rootActivityOID, DSWorkflow offlineCache, string tracePrefix, bool checkIn)
        {
            // Exactly one project info row is allowed. Zero or several rows fail this assertion.
            BxAssert.ArgRange(offlineCache.CProjectInfoTable.Rows.Count == 1, "offlineCache.CProjectInfoTable.Rows.Count", offlineCache.CProjectInfoTable.Rows.Count, string.Empty);
            DSWorkflow.CProjectInfo rootProjectInfoCache = (DSWorkflow.CProjectInfo)offlineCache.CProjectInfoTable.Rows[0];
            if (rootProjectInfoCache.IsmOfflineIdNull()) throw new WorkflowException("Project info in offline cache does not contain an offline id.", rootActivityOID);
            // An offline id stored as null fails just above, so only a set offline id reaches this
            // point.
            Guid offlineId = rootProjectInfoCache.mOfflineId;

            if (offlineId == Guid.Empty)
            {
                foreach (DSWorkflow.CActivity activityCache in offlineCache.CActivityTable.Rows)
                {
                    // Every cached activity is reset to Started before import, including any
                    // marked CheckedOut.
                    activityCache.mExecutionState = (int)ExecutionStateEnum.Started;
                }
                // The import copies the hierarchy and assigns it to the responsible recorded in
                // the cached project info. checkIn is not consulted on this path.
                return ImportProcessInstanceInternal(offlineCache, rootProjectInfoCache.mResponsibleName, rootProjectInfoCache.mResponsibleId);
            }
            else
            {
                // Check in to main
                DSWorkflow serverCache = WorkflowDataFacade.GetProcess(rootActivityOID, true, null);

                // The stored process must contain the root; otherwise ObjectNotFoundException is
                // thrown.
                DSWorkflow.CActivity serverRootActivity = serverCache.CActivityTable.FindByC_OID(rootActivityOID);
                if (serverRootActivity == null) throw new ObjectNotFoundException("The activity was not found", rootActivityOID);

                // Get OIDs from the stored offline XML (more activities than the OIDs, since OIDS specifies root activities to take)

                Guid[] offlineActivityOIDs = OfflineDSF.GetOfflineActivityOIDs(offlineCache, offlineId);
                Array.Sort(offlineActivityOIDs); // search the arrays with a binary search algorithm

                string errorMessageOut;
                // Check-in is validated against the current user name.
                OfflineDSF.CanCheckInProcess(serverCache, serverRootActivity, offlineActivityOIDs, offlineId, this.UserInfo.UserName, true, out errorMessageOut);

                // With checkIn false the same call is made, and CheckInProcess receives the flag
                // to choose between merging and discarding.
                OfflineDSF.CheckInProcess(offlineCache, serverCache, checkIn);

                StartTransaction();
                try
                {
                    // Only the stored dataset is written. The offline cache itself is not
                    // committed.
                    WorkflowDataFacade.CommitChanges(serverCache);
                    CommitTransaction();
                    string description = checkIn ? "Brought online " : "Discarded ";
                    Trace.WriteLineIf(Tracing.Operation.TraceInfo, tracePrefix + description + offlineActivityOIDs.Length.ToString() + " activities");
                }
                catch (Exception ex)
                {
                    RollbackTransaction();
                    throw;
                }

                return serverCache;
            }
        }

        /// <summary>
        /// Returns the activities holding the given offline id to Started, without their offline
        /// data. The first offline activity's responsible counts as the owner, and anyone else
        /// needs BX_WF_ADM. Validation runs with the owner's id, not the caller's.
        /// </summary>
        public DSWorkflow DiscardCheckedOutActivitiesForced(Guid rootActivityOID, Guid offlineId)
        {
            // An empty offline id is refused up front.
            if (offlineId == Guid.Empty) throw new WorkflowException("Empty offline id specified.", rootActivityOID);

            DSWorkflow ds = WorkflowDataFacade.GetProcess(rootActivityOID, true, null);

            DSWorkflow.CActivity rootActivity = ds.CActivityTable.FindByC_OID(rootActivityOID);
            if (rootActivity == null)
                throw new ObjectNotFoundException("The activity was not found", rootActivityOID);

            Guid[] offlineActivityOIDs = OfflineDSF.GetOfflineActivityOIDs(ds, offlineId);
            // No activity with this offline id means there is nothing to discard, and
            // WorkflowException is thrown.
            if (offlineActivityOIDs.Length == 0) throw new WorkflowException("There are no activities offline with offline id '" + offlineId + "'", rootActivityOID);

            // The first offline activity's responsible is taken as the owner of the whole
            // checkout.
            DSWorkflow.CActivity offlineActivity = ds.CActivityTable.FindByC_OID(offlineActivityOIDs[0]);
            string offlineResponsibleId = offlineActivity.mResponsibleId;

            string errorMessageOut;
            OfflineDSF.CanCheckInProcess(ds, rootActivity, offlineActivityOIDs, offlineId, offlineResponsibleId, true, out errorMessageOut);

            // The user comparison ignores case. The owner discards without the admin service; any
            // other user must hold BX_WF_ADM.
            if (string.Compare(this.UserInfo.UserName, offlineResponsibleId, true) != 0)
            {
                // only admin users are allowed to dicard others' offline data.
                string errorMessage = this.UserInfo.UserName + " does not have sufficient permissions to force discard of others' offline activities.";

                CheckServiceAccessRight("BX_WF_ADM", UserInfo.UserName, errorMessage, rootActivityOID, true);
            }


            foreach (Guid offlineActivityOID in offlineActivityOIDs)
            {
                DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(offlineActivityOID);
                // Each offline activity goes back to Started, whatever its state was before the
                // checkout.
                activity.mExecutionState = (int)ExecutionStateEnum.Started;
                // Clearing the offline id detaches the activity from the checkout.
                activity.SetmOfflineIdNull();
            }


            StartTransaction();
            try
            {
                WorkflowDataFacade.CommitChanges(ds);
                CommitTransaction();

                ds.AcceptChanges(); // to avoid [XmlException: There are multiple root elements]

                Trace.WriteLineIf(Tracing.Operation.TraceInfo, "WorkflowBF.DiscardCheckedOutActivitiesForced: Discarded (forced) " + offlineActivityOIDs.Length.ToString() + " activities");
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw;
            }

            return ds;
        }

        #endregion Offline

        #region Process
        /// <summary>
        /// Deletes a whole process unless another user owns it (compared ignoring case), it has
        /// offline activities, or the behaviour refuses. Each refusal, and any storage error, comes
        /// back as false with message set. A missing root throws.
        /// </summary>
        public bool DeleteProcess(Guid rootActivityId, out string message)
        {
            message = "";

            DSWorkflow ds = WorkflowDataFacade.GetProcess(rootActivityId, false, null);

            DSWorkflow.CActivity rootActivity = ds.CActivityTable.FindByC_OID(rootActivityId);
            if (rootActivity == null)
                throw new ObjectNotFoundException("The activity was not found", rootActivityId);

            // An empty responsible id counts as unowned, so any user may delete the process.
            if (rootActivity.mResponsibleId.Length > 0 &&
                string.Compare(this.UserInfo.UserName, rootActivity.mResponsibleId, true) != 0)
            {
                message = "Cannot delete a process owned by another user (" + rootActivity.mResponsibleId + ")";
                return false;
            }

            // Any checked-out activity blocks deletion of the whole process.
            if (OfflineDSF.IsAnyActivityCheckedOut(ds))
            {
                message = "Cannot delete a offline process.";
                return false;
            }

            IBehaviourServer behaviour = BehaviourServerDSF.GetApplicationServerBehaviour(rootActivity);
            if (behaviour != null)
            {
                // The behaviour can refuse and supply its own message.
                bool behaviourResult = behaviour.BeforeDeleteProcess(this, ds, rootActivityId, out message);
                if (!behaviourResult)
                    return false;
            }

            try
            {
                // The deletion goes straight to the data facade, without StartTransaction.
                this.WorkflowDataFacade.DeleteProcess(rootActivityId);

                Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                    "WorkflowBF.DeleteProcess: Deleted the process '" + rootActivityId.ToString() + "'");

            }
            catch (Exception ex)
            {
                // A storage failure is reported through message and false, not thrown.
                message = ex.Message;
                return false;
            }

            return true;
        }

        public bool MigrateJobData(Guid activityOID, out string message)
        {
            // old functionality which migrated jobdata from 11 to 12.
            message = "Job data migration is not implemented database version of Workflow.";
            return false;
        }
        #endregion Process
        #region Private Methods

        /// <summary>
        /// Passes the search through to the data facade. template chooses between templates and
        /// instances.
        /// </summary>
        public DSWorkflow GetActivities(string searchCriteria, bool andSearch, bool template)
        {
            return WorkflowDataFacade.GetActivities(searchCriteria, andSearch, template);
        }

        /// <summary>
        /// Passes the worklist query through to the data facade.
        /// </summary>
        public DSWorkflow GetWorklists(string responsibleName, string responsibleId)
        {
            return WorkflowDataFacade.GetWorklists(responsibleName, responsibleId);
        }
        /// <summary>
        /// Loads the hierarchy rooted at activityId and copies it into copyDs without data item
        /// values, as a template or as an instance with the given due date. Returns the id of the
        /// copied root.
        /// </summary>
        private Guid GetAndCopyActivityHierarchy(DSWorkflow copyDs, Guid activityId, bool isTemplate, DateTime dueDate)
        {
            // GetAndCopyActivityHierarchy must NOT call StartTransaction(), the transaction is started down stream in InstantiateTemplate.

            DSWorkflow activityDs = WorkflowDataFacade.GetActivityHierarchy(activityId, false, string.Empty);

            // Get the root
            DSWorkflow.CActivity activity = activityDs.CActivityTable.FindByC_OID(activityId);
            // The source activity must be in the hierarchy loaded for its own id.
            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityId);

            // Copy into the new dataset
            DSWorkflow.CActivity newActivity = CopyDSF.CopyActivityHierarchy(activity,
                copyDs,
                false, // Copy mDataItemValueXml - don't, since data item values can't be defined in a template.
                isTemplate,
                dueDate,
                this.UserInfo.UserName);

            // The copied root's id. The caller finds the new root in copyDs with it.
            return newActivity.C_OID;
        }

        /// <summary>
        /// Reconciles work items with execution state in two passes. Pass one: an activity that can
        /// hold a work item and should have one gets it; one that should not have one but does
        /// loses it; one that cannot hold a work item but should have one is given a responsible
        /// and remembered. Pass two: for each remembered responsible with no work item on the
        /// process, the first executable remembered activity for them gets a work item, after their
        /// items on activities that should not have one are removed.
        /// </summary>
        private void RegenerateWorkItemsInternal(DSWorkflow ds, string responsibleName, string responsibleId)
        {
            // Holds distinct responsible ids from pass one that need a work item somewhere in this
            // process.
            ArrayList resWithNewWorkItems = new ArrayList(); //Contains a list of ActivityS which responsible assigned, they should have a work item (on this process)
            // Holds the activity ids from pass one that are candidates for carrying those work
            // items.
            ArrayList activitiesWithNewWorkItems = new ArrayList(); //Contains a list of ActivityS
            string comment;

            // Get the root
            DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(ds);

            // First see what activities can have work items, and fix those that can't

            foreach (DSWorkflow.CActivity activityRow in ds.CActivityTable.Rows)
            {
                comment = "";

                // Existing work items are found through the activity relation, so they must
                // already be loaded in ds.
                bool activityAlreadyHasWorkItem = (activityRow.rAWorkItem_ActivitySet().Length > 0);
                // Also returns the text used as the description of a newly created work item.
                bool shouldHaveWorkItem = WorkItemDSF.ShouldHaveWorkItemBasedOnExecState(activityRow, out comment);

                if (activityRow.mCanHaveWorkItem && shouldHaveWorkItem && (!activityAlreadyHasWorkItem))
                {
                    CreateWorkItemInternal(ds, activityRow, comment, responsibleName, responsibleId);
                }
                else if ((!shouldHaveWorkItem) && activityAlreadyHasWorkItem)
                {
                    // Work items no longer justified by the execution state are removed, whatever
                    // mCanHaveWorkItem says.
                    WorkItemDSF.DeleteWorkItem(activityRow);
                }
                else if (!activityRow.mCanHaveWorkItem && shouldHaveWorkItem)
                {
                    // Can throw ExecutionException when the activity's default role is not mapped.
                    ResolveResponsible(ds, activityRow, responsibleName, responsibleId);
                    // The root is collected only when it is the sole activity. In a larger process
                    // the work is routed to its descendants.
                    if (!object.ReferenceEquals(activityRow,
                        rootActivity) || (object.ReferenceEquals(activityRow, rootActivity) && (ds.CActivityTable.Count == 1)))
                    {
                        activitiesWithNewWorkItems.Add(activityRow.C_OID);
                        // Responsible ids are de-duplicated, so each user is handled once in pass
                        // two.
                        if (resWithNewWorkItems.Contains(activityRow.mResponsibleId) == false)
                            resWithNewWorkItems.Add(activityRow.mResponsibleId);
                    }
                }
            }//for worklist

            comment = "";

            foreach (string responsibleId1 in resWithNewWorkItems)
            {
                // The check looks at the user's work items anywhere in this process, starting from
                // the root.
                bool alreadyHave = WorkItemDSF.HasResponsibleWorkItemOnProcess(ds, rootActivity, responsibleId1, true);

                if (alreadyHave)
                {
                    // An existing work item means none is created; the cleanup call gets null
                    // instead of a target activity.
                    WorkItemDSF.DeleteWorkItemActivitiesShouldNotHaveWorkItem(ds, responsibleId1, null);
                }
                else
                {
                    DSWorkflow.CActivity actActivity = null;
                    // A single-activity process uses its root. Otherwise FirstExecutableActivity
                    // picks among the collected activities for this user.
                    if (ds.CActivityTable.Count == 1)
                        actActivity = rootActivity;
                    else
                        actActivity = WorkItemDSF.FirstExecutableActivity(ds, rootActivity, activitiesWithNewWorkItems, responsibleId1);
                    // With no suitable activity, this user gets no work item in this pass.
                    if (actActivity == null) continue;

                    // Work items on activities that should not have one are removed before the new
                    // one is added.
                    WorkItemDSF.DeleteWorkItemActivitiesShouldNotHaveWorkItem(ds, responsibleId1, actActivity);

                    // CreateWorkItemInternal first resolves the activity's responsible, which
                    // returns early when the activity already has one. The worklist used therefore
                    // follows the activity's responsible.
                    if (!WorkItemDSF.HasResponsibleWorkItemOnActivity(actActivity, responsibleId1))
                        CreateWorkItemInternal(ds, actActivity, comment, responsibleName, responsibleId);
                }

            }
        }

        /// <summary>
        /// Makes sure the activity has a responsible, finds or creates that responsible's worklist
        /// (merging a newly created one into ds), and adds the work item to it.
        /// </summary>
        private void CreateWorkItemInternal(DSWorkflow ds, DSWorkflow.CActivity activity, string description, string responsibleName, string responsibleId)
        {
            // May throw ExecutionException for an unmapped role.
            ResolveResponsible(ds, activity, responsibleName, responsibleId);
            //if responsible is not in worklist, add it
            DSWorkflow.CWorkList workList = WorkListDSF.FindByResponsibleId(ds, activity.mResponsibleId);

            // The worklist is looked up in ds first, so worklists merged in earlier are reused.
            if (workList == null)
            {
                // GetWorklistForResponsible with create set to true starts and commits its own
                // transaction when it has to insert the worklist.
                DSWorkflow dsWorklist = GetWorklistForResponsible(activity.mResponsibleName, activity.mResponsibleId, true, false);
                ds.Merge(dsWorklist);
                // After the merge the worklist row is in ds and can be found.
                workList = WorkListDSF.FindByResponsibleId(ds, activity.mResponsibleId);
            }

            // Added to ds and written by the caller's next CommitChanges.
            WorkItemDSF.Create(ds, description, workList, activity);
        }

        /// <summary>
        /// Returns true of object has been refetched and needs re-merge
        /// </summary>
        /// <param name="activity"></param>
        private bool BehaviourBeforeExecutionStateChange(DSWorkflow.CActivity activity, ExecutionStateEnum transition)
        {
            // Asks the activity's behaviour whether the move from the current state to transition
            // may go ahead. A veto throws ApplicationException carrying the behaviour's reason. A
            // behaviour that leaves pending changes in the dataset throws
            // InvalidOperationException. With no behaviour this returns false; otherwise it
            // returns the behaviour's refresh request.
            IBehaviourServer behaviour = BehaviourServerDSF.GetApplicationServerBehaviour(activity);
            if (behaviour == null)
                return false;

            string errorMessage;
            // The behaviour receives the whole dataset the activity belongs to.
            DSWorkflow ds = (DSWorkflow)activity.Table.DataSet;
            bool refreshDataSet;
            if (!behaviour.BeforeExecutionStateChange(this, ds, activity.C_OID, (ExecutionStateEnum)activity.mExecutionState, transition, out refreshDataSet, out errorMessage))
                throw new ApplicationException("Could not set the activity " + transition.ToString() + ". Reason: " + errorMessage);

            // The check sees every pending change in the dataset, not only the hook's. Callers
            // invoke this right after loading, when nothing is pending yet.
            if (ds.GetChanges() != null) throw new System.InvalidOperationException("Behaviour must not change the workflow data set.");

            return refreshDataSet;
        }

        /// <summary>
        /// Returns true of object has been refetched and needs re-merge
        /// </summary>
        /// <param name="activity"></param>
        private bool BehaviourAfterExecutionStateChange(DSWorkflow.CActivity activity, ExecutionStateEnum oldState)
        {
            // Runs after the commit. AcceptChanges clears pending state, so the hook sees
            // committed data and the no-change check below catches any edit the hook makes. The
            // hook receives the old state and the activity's new state.
            IBehaviourServer behaviour = BehaviourServerDSF.GetApplicationServerBehaviour(activity);
            if (behaviour == null)
                return false;

            DSWorkflow ds = (DSWorkflow)activity.Table.DataSet;
            // Without this, rows the caller just committed would still be pending and would trip
            // the check below.
            ds.AcceptChanges();
            bool refreshDataSet;

            behaviour.AfterExecutionStateChange(this, ds, activity.C_OID, oldState, (ExecutionStateEnum)activity.mExecutionState, out refreshDataSet);

            if (ds.GetChanges() != null) throw new System.InvalidOperationException("Behaviour must not change the workflow data set.");

            return refreshDataSet;
        }

        /// <summary>
        /// Works in two passes. First, each activity is loaded alone to find its root id, and each
        /// root's full process is loaded once into a cache. Then every activity is reassigned
        /// inside its cached process dataset, with failures accumulated. The process datasets are
        /// returned uncommitted for the caller to commit.
        /// </summary>
        private DSWorkflow[] ReassignActivitiesInMultipleProcessesInternal(Guid[] activityIds, string responsibleName, string responsibleId, string comment, out string result)
        {
            System.Text.StringBuilder failedOp = new System.Text.StringBuilder();
            Dictionary<Guid, DSWorkflow> datasets = new Dictionary<Guid, DSWorkflow>();
            Dictionary<Guid, DSWorkflow.CActivity> activities = new Dictionary<Guid, DSWorkflow.CActivity>();

            ContextPropertyCollection authorisedServices = new ContextPropertyCollection();

            string errorMessage =
                    UserInfo.UserName + " does not have sufficient permissions to reassign activities";

            // One BX_WF_BASIC check up front covers the whole batch. A missing right throws before
            // anything is loaded.
            CheckServiceAccessRight("BX_WF_BASIC", UserInfo.UserName, errorMessage, Guid.Empty, true);

            string responsibleUnitName = null;
            string responsibleUnitId = null;
            // The new responsible's unit information is looked up once and reused for every
            // activity.
            GetUnitInformation(responsibleId, out responsibleUnitName, out responsibleUnitId);

            //build the cache

            DSWorkflow tds = null;

            foreach (Guid activityId in activityIds)
            {
                DSWorkflow ds = WorkflowDataFacade.GetActivity(activityId, false);

                if (ds == null)
                    throw new ApplicationException("Cannot find activity " + activityId.ToString());

                // This row belongs to the single-activity dataset and is used only to find the
                // root id. The reassignment works on the matching row of the process dataset.
                DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);

                Guid parentId;

                if (activity.IsmRootOIDNull())
                    parentId = activity.C_OID;
                else
                    parentId = activity.mRootOID;

                if (datasets.ContainsKey(parentId) == false)
                {
                    // The process is loaded by activityId, not by the root id, with the new
                    // responsible id as the third argument.
                    tds = this.WorkflowDataFacade.GetProcess(activityId, true, responsibleId);
                    datasets.Add(parentId, tds);
                }

                // A duplicate id in activityIds makes Dictionary.Add throw ArgumentException.
                activities.Add(activity.C_OID, activity);
            }

            //Loop through the cache. Starting from "Future Points"

            foreach (Guid activityId in activityIds)
            {
                if (activities.ContainsKey(activityId) == false)
                    throw new ApplicationException("Cannot find activity in cache " + activityId.ToString());

                DSWorkflow.CActivity activity = activities[activityId];

                Guid parentId;

                if (activity.IsmRootOIDNull())
                    parentId = activity.C_OID;
                else
                    parentId = activity.mRootOID;

                if (datasets.ContainsKey(parentId) == false)
                    throw new ApplicationException("Cannot find data set in cache " + parentId.ToString());

                // The activity is reassigned inside its process dataset, so role and work item
                // changes land where they are committed.
                tds = datasets[parentId];
                DSWorkflow.CActivity matActivity = tds.CActivityTable.FindByC_OID(activityId);

                string opRes;
                // Each activity is reassigned on its own, so failures are reported per activity.
                ReassignActivitiesInternal(new Guid[] { activityId }, tds, responsibleName, responsibleId, responsibleUnitName, responsibleUnitId, comment, authorisedServices, false, out opRes);
                failedOp.Append(opRes);
            }

            result = failedOp.ToString();

            // Return the updated datasets

            DSWorkflow[] updatedDatasets = new DSWorkflow[datasets.Count];
            // Dictionary order decides the order in which the caller commits the processes.
            datasets.Values.CopyTo(updatedDatasets, 0);
            return updatedDatasets;
        }

        /// <summary>
        /// Reassigns activities within one dataset that is already loaded. Process initialisation,
        /// subprocess instantiation and role assignment use it. It checks BX_WF_BASIC, looks up the
        /// responsible's unit and delegates.
        /// </summary>
        private void ReassignActivitiesInSingleProcessInternal(Guid[] activityIds, DSWorkflow ds,
            string responsibleName, string responsibleId, string comment, bool assigningRole, out string result)
        {

            System.Text.StringBuilder failedOp = new System.Text.StringBuilder();

            string errorMessage =
                UserInfo.UserName + " does not have sufficient permissions to reassign activities";

            CheckServiceAccessRight("BX_WF_BASIC", UserInfo.UserName, errorMessage, Guid.Empty, true);

            string responsibleUnitName = null;
            string responsibleUnitId = null;
            GetUnitInformation(responsibleId, out responsibleUnitName, out responsibleUnitId);

            ContextPropertyCollection authorisedServices = new ContextPropertyCollection();

            // assigningRole is passed through, so a role assignment does not loop back into
            // assigning the same role.
            ReassignActivitiesInternal(activityIds, ds, responsibleName, responsibleId, responsibleUnitName, responsibleUnitId, comment, authorisedServices, assigningRole, out result);
        }


        /// <summary>
        /// reassign activityIds[]
        /// </summary>
        /// <param name="activityIds"></param>
        /// <param name="ds"></param>
        /// <param name="responsibleName">The name of the user to become a responsible user for all activities in the list</param>
        /// <param name="responsibleId">The id of the user to become a responsible user for all activities in the list</param>
        /// <param name="comment"></param>
        /// <param name="authorisedServices"></param>
        /// <param name="result"></param>
        private void ReassignActivitiesInternal(Guid[] activityIds, DSWorkflow ds,
                    string responsibleName, string responsibleId, string ouName, string ouAlias,
                    string comment, ContextPropertyCollection authorisedServices, bool assigningRole, out string result)
        {
            // For each activity: ask the behaviour, skip offline activities, refuse to clear the
            // responsible of a started activity, drop work items that belong to someone else, and
            // set the new responsible. For a root, it also refreshes the aggregated project info
            // and, unless a role assignment triggered this, passes the change to the default role.
            // Skipped activities are recorded in result, and processing continues with the next
            // one.
            BxAssert.ArgNotNull(ds, "ds");
            BxAssert.ArgNotNull(authorisedServices, "authorisedServices");

            System.Text.StringBuilder failedOp = new System.Text.StringBuilder();

            // For each activity in the list...
            foreach (Guid activityId in activityIds)
            {
                // Find the activity in the dataset
                DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);

                // The behaviour is resolved per activity, so each process decides for its own
                // activities.
                IBehaviourServer behaviour = BehaviourServerDSF.GetApplicationServerBehaviour(activity);
                bool executeReassignProcess = true;
                string errorMessage = null;

                if (behaviour != null)
                    executeReassignProcess = behaviour.BeforeReassignActivity(this, ds, activity.C_OID, responsibleId, out errorMessage);

                if (!executeReassignProcess)
                {
                    // A veto is recorded with the behaviour's own message, and the activity is
                    // left unchanged.
                    LogFailedOperation(ref failedOp, activity.C_OID, errorMessage);
                    continue;
                }

                // Check whether activity is checked out for offline use
                if (ActivityDSF.IsCheckedOut(activity))
                {
                    // Offline activities are skipped without failing the batch.
                    LogFailedOperation(ref failedOp, activity.C_OID, "Cannot reassign an activity that is offline");
                    continue;
                }

                // A null or empty responsible means unassigning, which only not-started activities
                // allow.
                if ((responsibleId == null || responsibleId == String.Empty || responsibleId.Length == 0))
                {
                    if (activity.mExecutionState != (int)ExecutionStateEnum.NotStarted)
                    {
                        LogFailedOperation(ref failedOp, activity.C_OID, "Cannot reassign a started activity to empty string");
                        continue;
                    }
                }
                // Delete work items if the target user is different from the responsible
                DSWorkflow.AWorkItem[] workItems = activity.rAWorkItem_ActivitySet();
                foreach (DSWorkflow.AWorkItem workItem in workItems)
                {
                    // Compared ignoring case, so work items already on the new responsible's
                    // worklist are kept. For example, 'ABC' against 'abc' keeps the item.
                    if (String.Compare(workItem.rCWorkList.mResponsibleId, responsibleId, true) != 0)
                    {
                        string ss = workItem.C_OID.ToString();
                        workItem.Delete();
                        Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                            "WorkflowBF.ReassignActivitiesInternal: Deleted work item '" + ss + "'");
                    }
                }

                // Set the new responsible
                ActivityDSF.UpdateResponsible(activity, responsibleName, responsibleId, comment,
                    UserInfo.FullName, UserInfo.UserName, ouName, ouAlias);
                // Only a root updates the aggregated project attributes and its default role.
                if (activity.IsmRootOIDNull())
                {
                    // The root's project info picks up the new responsible.
                    ProjectInfoDSF.UpdateAggregatedProjectInfoAttributes(activity);
                    //
                    // We should not update role when a role assign action is the original action
                    //
                    if (activity.rCDefaultRole != null && assigningRole == false)
                        AssignResponsibleToRoleInternal(ds, activity.C_OID, activity.rCDefaultRole.mName,
                           responsibleName, responsibleId, false, comment);
                }

                // Called only for activities that were actually reassigned, after the change is in
                // the dataset.
                if (behaviour != null)
                    behaviour.AfterReassignActivity(this, ds, activity.C_OID);

                Trace.WriteLineIf(Tracing.Operation.TraceInfo,
                    "WorkflowBF.ReassignActivitiesInternal: Reassigned activity '" + activity.C_OID.ToString() + "'");
            }

            result = failedOp.ToString();
        }

        private void ResolveResponsible(DSWorkflow ds, DSWorkflow.CActivity activity, string responsibleName, string responsibleId)
        {
            BxAssert.ArgNotNull(activity, "Activity is null");

            // An activity that already has a responsible is left alone, so existing assignments
            // are never overwritten here.
            if ((activity.mResponsibleId != null && activity.mResponsibleId.Length != 0))
                return;

            string exceptionMessage;

            // If activity.mDefaultRole is not null - use the role map to resolve responsible ...
            if (activity.rCDefaultRole != null)
            {
                // An unmapped default role throws ExecutionException of type
                // CannotResolveResponsible, naming the role and the activity.
                if (activity.rCDefaultRole.mResponsibleId == null || activity.rCDefaultRole.mResponsibleId.Length == 0)
                {
                    // throw exception
                    exceptionMessage = "Role " + activity.rCDefaultRole.mName + " has not been mapped (used by " + activity.mName + ").";
                    throw new ExecutionException(exceptionMessage, ExecutionErrorTypeEnum.CannotResolveResponsible, activity.C_OID);
                }

                // The role's mapping is copied, and the responsible passed in is ignored in this
                // branch.
                activity.mResponsibleName = activity.rCDefaultRole.mResponsibleName;
                activity.mResponsibleId = activity.rCDefaultRole.mResponsibleId;

            }
            else // ... else use the responsible provided in the parameter list (for manual starts etc.)
            {
                // Without a default role, the caller's responsible is used.
                activity.mResponsibleName = responsibleName;
                activity.mResponsibleId = responsibleId;
            }

            // Unit information is filled in only when security users are enabled; otherwise the
            // unit fields are left as they were.
            if (BasisCommon.UseBrixSecurityUsers)
            {
                string responsibleUnitName = null;
                string responsibleUnitId = null;
                GetUnitInformation(activity.mResponsibleId, out responsibleUnitName, out responsibleUnitId);

                activity.mResponsibleUnitId = responsibleUnitId;
                activity.mResponsibleUnitName = responsibleUnitName;
            }
        }


        /// <summary>
        /// Assign a responsible to a role (EndName)
        /// activities used by this role will directly be reassigned
        /// </summary>
        /// <param name="ds">The data set with data to change. Not commited to database yet</param>
        /// <param name="rootProcessId">The root activity id of the process which includes the roles (will be found in the dataset)</param>
        /// <param name="roleName">The name of the role to receive an assognment</param>
        /// <param name="responsibleName">The name of the user to become a responsible user for a the role</param>
        /// <param name="responsibleId">The id of the user to become a responsible user for a the role</param>
        private void AssignResponsibleToRoleInternal(DSWorkflow ds, Guid rootProcessId, string roleName,
                     string responsibleName, string responsibleId, bool updateReassignedActivities, string comment)
        {
            // Finds the role by name. Assigning an empty responsible is allowed only while no
            // activity using the role has started, and a non-empty responsible must validate.
            // Unless forced, the call returns with no changes when the role already has this
            // responsible (ignoring case). Otherwise the activities using the role are reassigned,
            // the role mapping is updated and the change is logged on the root.
            DSWorkflow.CRole role = RoleDSF.FindByName(ds, roleName);
            if (role == null) throw new ApplicationException("Role does not exist in rolemap");

            bool okToUpdateRole = true;

            if ((responsibleId == null || responsibleId == String.Empty || responsibleId.Length == 0))
            {
                // Check we are being asked to assign to a blank user if there are no other started activities using the role
                foreach (DSWorkflow.CActivity activity in ds.CActivityTable)
                {
                    // A single started activity using the role blocks unassigning it.
                    if (activity.rCDefaultRole == role && activity.mExecutionState != (int)ExecutionStateEnum.NotStarted)
                    {
                        okToUpdateRole = false;
                        break;
                    }
                }
            }
            else
                ValidateUser(responsibleId);

            // Thrown as a plain Exception.
            if (!okToUpdateRole)
                throw new Exception("Cannot assign role to empty string when activities related to role are started");

            // Bail if nothing would change as we don't want to rematerialise in this case
            // except for the map updating
            if (!updateReassignedActivities && String.Compare(role.mResponsibleId, responsibleId, true) == 0) return;

            // Reaching this point means the call is forced or the responsible differs. For
            // example, a role mapped to 'user1' and a request for 'USER1' without forcing return
            // before here.
            Guid[] activityIds = ActivityDSF.FindActivitiesUsingRole(ds, role, updateReassignedActivities);

            // Built before the mapping changes, using the role name and the new id.
            string roleLogMessage = role.mName + ": " + responsibleId + ". " + comment;
            string result = null;

            // assigningRole=true stops a reassigned root from calling back into this method for
            // its default role before the role's mapping has been updated below.
            if (activityIds.Length > 0)
                ReassignActivitiesInSingleProcessInternal(activityIds, ds, responsibleName, responsibleId, comment, true, out result);

            // The mapping is updated after the reassignment, so the next role assignment compares
            // against the new responsible.
            role.mResponsibleName = responsibleName;
            role.mResponsibleId = responsibleId;

            // The audit entry is attached to the dataset's root, not to the role's activities.
            DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(ds);

            AuditLogEntryDSF.LogEvent(rootActivity, "Assign role responsible", UserInfo.FullName, UserInfo.UserName,
                roleLogMessage);
        }

        /// <summary>
        /// Merges the child's process into the parent dataset and accepts it, so the child rows are
        /// not written again. Then the relationship row and the audit entry are created against the
        /// parent root.
        /// </summary>
        private void CreateRelatedProcessRelationshipInternal(DSWorkflow parentProcess, Guid parentRootId, DSWorkflow childProcess, Guid childProcessId, string type, string userName, string userId)
        {
            DSWorkflow ds = parentProcess;

            // Find root activity
            DSWorkflow.CActivity parentRoot = ActivityDSF.FindRoot(ds);

            string errorMessage = "Cannot create related child process of " + parentRoot.rCProjectInfo.mTemplateName;

            // parentRootId and childProcessId are resolved in their own datasets before the merge.
            DSWorkflow.CActivity parentActivity = parentProcess.CActivityTable.FindByC_OID(parentRootId);
            DSWorkflow.CActivity childActivity = childProcess.CActivityTable.FindByC_OID(childProcessId);

            ds.Merge(childProcess);
            // AcceptChanges also accepts any change already pending in the parent dataset, so the
            // later commit writes only the rows added after this point.
            ds.AcceptChanges();

            // The relationship records the user name and id passed in, and the relationship type.
            RelatedProcessDSF.Create(ds, userName, userId, type, parentActivity, childActivity);

            AuditLogEntryDSF.LogEvent(parentActivity, "Create related process", UserInfo.FullName, UserInfo.UserName,
                childActivity.rCProjectInfo.mTemplateName + " " + childActivity.rCProjectInfo.mTemplateVersion);
        }

        /// <summary>
        /// Returns true when the user holds serviceAlias. Otherwise it throws ExecutionException of
        /// type InsufficientPermissions with activityId, or returns false when throwException is
        /// false.
        /// </summary>
        private bool CheckServiceAccessRight(string serviceAlias, string userName, string errorMessage, Guid activityId, bool throwException)
        {
            if (this.HasServiceAccess(userName, serviceAlias))
                return true;

            if (throwException)
                throw new ExecutionException(errorMessage, ExecutionErrorTypeEnum.InsufficientPermissions, activityId);
            return false;
        }

        /// <summary>
        /// Delegates to WFBasisCommon with the current security authorisation, which is null when
        /// no integrator is configured.
        /// </summary>
        private bool HasServiceAccess(string userId, string serviceAlias)
        {
            ISecurityAuth securityAuthBF = this.SecurityAuthBF;

            return WFBasisCommon.HasAccessToService(serviceAlias, userId, securityAuthBF);
        }

        /// <summary>
        /// An empty id always throws; a null id passes that test. When security users are disabled,
        /// any other id is accepted; otherwise the security service must recognise it.
        /// </summary>
        private void ValidateUser(string userId)
        {
            GALDALOR.BRIX.Basis.UserInfo user = null;
            if (userId == string.Empty)
            {
                string exceptionMessage = "Validating user: Responsible Id cannot be empty string";

                throw new ObjectNotFoundException(exceptionMessage, Guid.Empty);
            }

            // Without the security users there is no user information to check against.
            if (BasisCommon.UseBrixSecurityUsers == false)
                return;

            // A null result means the security service does not know the id, and
            // ObjectNotFoundException is thrown below.
            user = this.SecurityAuthBF.ValidateUser(userId);

            if (user != null)
                return;

            {
                string exceptionMessage = "User " + userId + " does not exist in Security database";

                throw new ObjectNotFoundException(exceptionMessage, Guid.Empty);
            }
        }

        /// <summary>
        /// Trims the template service id and every activity's execute service id in place, and
        /// requires each non-empty one to be a known service. The first unknown one throws
        /// ObjectNotFoundException carrying that row's id.
        /// </summary>
        private void VerifyServices(DSWorkflow ds, DSWorkflow.CProjectInfo projectInfo)
        {
            bool serviceOK = true;
            string exceptionMessage;

            // The trimmed value is written back, so a padded id such as ' SVC ' is stored as
            // 'SVC'.
            projectInfo.mTemplateServiceId = projectInfo.mTemplateServiceId.Trim();
            if (projectInfo.mTemplateServiceId != String.Empty)
            {
                ISecurityAuth securityAuth = this.SecurityAuthBF;
                // A non-empty template service needs an authorisation source to check against.
                if (securityAuth == null)
                {
                    exceptionMessage = "Cannot create an instance of SecurityIntegratorServer";
                    throw new ObjectNotFoundException(exceptionMessage, projectInfo.C_OID);
                }

                serviceOK = securityAuth.IsService(projectInfo.mTemplateServiceId);
                if (!serviceOK)
                {
                    exceptionMessage = "Service " + projectInfo.mTemplateServiceId + " does not exist in Security database";

                    throw new ObjectNotFoundException(exceptionMessage, projectInfo.C_OID);
                }
            }

            foreach (DSWorkflow.CActivity activity in ds.CActivityTable.Rows)
            {
                // Activity service ids are trimmed in place in the same way as the template id.
                activity.mExecuteAccessServiceId = activity.mExecuteAccessServiceId.Trim();
                if (activity.mExecuteAccessServiceId != String.Empty)
                {
                    serviceOK = this.SecurityAuthBF.IsService(activity.mExecuteAccessServiceId);
                    if (!serviceOK)
                    {
                        exceptionMessage = "Service " + activity.mExecuteAccessServiceId + " does not exist in Security database";

                        throw new ObjectNotFoundException(exceptionMessage, activity.C_OID);
                    }
                }
            }
        }


        /// <summary>
        /// Returns empty strings unless security users are enabled, the id is non-empty and an
        /// integrator exists; in that case the integrator fills both values.
        /// </summary>
        private void GetUnitInformation(string userId, out string unitName, out string unitId)
        {
            unitId = "";
            unitName = "";

            if (BasisCommon.UseBrixSecurityUsers == false)
                return;

            if (userId == null || userId.Length == 0) return;

            IOrganisation securityIntegrator = WFBasisCommon.SecurityIntegratorServer(this.UserInfo);

            // Without an integrator, the empty defaults set above are returned.
            if (securityIntegrator != null)
                securityIntegrator.GetOrgUnitInfoForUser(userId, out unitName, out unitId);
        }

        /// <summary>
        /// The field is returned when set. Otherwise the authorisation comes from the security
        /// integrator on each read, and is null when there is no integrator.
        /// </summary>
        private ISecurityAuth SecurityAuthBF
        {
            get
            {
                if (this._securityAuthFacade != null)
                    return this._securityAuthFacade;

                IOrganisation securityIntegrator = WFBasisCommon.SecurityIntegratorServer(this.UserInfo);
                if (securityIntegrator != null)
                    return securityIntegrator.SecurityAuthorisation;
                return null;
            }
        }


        /// <summary>
        /// Appends '#&lt;id&gt;;&lt;reason&gt;' with no separator between entries; for example, two
        /// failures give '#id1;reason1#id2;reason2'. Callers treat an empty result as success.
        /// </summary>
        private void LogFailedOperation(ref System.Text.StringBuilder sb, Guid id, string reason)
        {
            sb.Append("#");
            sb.Append(id);
            sb.Append(";");
            sb.Append(reason);
        }
        #endregion Private Methods

    }
}
