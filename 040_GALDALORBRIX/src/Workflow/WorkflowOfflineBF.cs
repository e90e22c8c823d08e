using System;
using System.IO;
using System.Web.Services.Protocols;
using System.Web;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Offline;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Business Facade implementation for the Workflow Engine
	/// </summary>
    public class WorkflowOfflineBF : IWorkflow, IAuthenticationInfo, IWorkflowQueries
    {
        // template filename map: key is Activity ID of root activity, value is the filename
        private Dictionary<Guid, string> _templateMap;

        private IUserInfo _userInfo = null;

        private DSWorkflow _templates = null;

        /// <summary>
		///  Constructor taking user information, namely role, name and id.
		/// </summary>
        public WorkflowOfflineBF(IUserInfo userInfo)
		{
            BxAssert.ArgNotNull(userInfo, "userInfo");
            _userInfo = userInfo;
        }

        #region IUserInfo
        public IUserInfo UserInfo
        {
            set
            {
                _userInfo = value;
            }
            get
            {
                return _userInfo;
            }
        }
        #endregion

        #region audit log retrieval

        public DSWorkflow GetAuditLogEntries(Guid activityId, bool includeHierarchy)
        {
            return null;
        }

        #endregion

        public bool ReassignActivities(Guid[] activityIds, string responsibleName, string responsibleId, string comment, out string result)
        {
            result = "No support when offline";
            return false;
        }

        public Guid[] GetReassignedRoleBasedActivities(Guid rootProcessId, DSWorkflow dsNewRoleMap)
        {
            return null;
        }

        public void AssignResponsibleToRole(Guid rootProcessId, string roleName, string responsibleName, string responsibleId, bool updateReassignedAvctivities, string comment)
        {
        }

        #region IWorkflow Members
        public int Start(Guid activityId, out DSWorkflow changes)
        {
            changes = null;
            return 0;
        }

        public bool StartHierarchy(Guid activityOID, bool startNotStarted, bool startCompleted, bool startTerminated, out string errorMsg)
        {
            errorMsg = "Not implemented";
            return false;
        }

        public int Complete(Guid activityId, out DSWorkflow changes)
        {
            changes = null;
            return 0;
        }

        public bool CompleteHierarchy(Guid parentActivityId, out string message)
        {
            message = "Not implemented";
            return false;
        }

        public bool CompleteHierarchy2(Guid activityOID, out string errorMsg)
        {
            errorMsg = "Not implemented";
            return false;
        }

        public bool ChangeDueDate(Guid[] activityIds, DateTime dueDate, string comment, out string result)
        {
            result = "No support when offline";
            return false;
        }

        public bool NotifySuccessor(Guid predecessorId, Guid successorId)
        {
            return false;
        }

        public int Terminate(Guid activityId, out DSWorkflow changes)
        {
            changes = null;
            return 0;
        }

        public int Resume(Guid activityId, out DSWorkflow changes)
        {
            changes = null;
            return 0;
        }

        public int Unstart(Guid activityId, out DSWorkflow changes)
        {
            changes = null;
            return 0;
        }

		/// <summary>
		/// Not supported when offline.
		/// </summary>
		/// <param name="rootActivityOID">OID of pseudo-root</param>
        public DSWorkflow CheckOutActivities(Guid rootActivityOID, Guid[] activityOIDs, bool useOfflineId, Guid offlineId)
        {
            return null;
        }

        public DSWorkflow DiscardCheckedOutActivities(Guid rootActivityOID, DSWorkflow offlineCache)
        {
            return null;
        }

        public DSWorkflow DiscardCheckedOutActivitiesForced(Guid rootActivityOID, Guid offlineId)
        {
            return null;
        }

        public int CreateRelatedProcessRelationship(Guid parentProcessId, Guid childProcessId, string type)
        {
            return 0;
        }

        /// <summary>
        /// Not supported when offline.
        /// </summary>
        public Guid CreateProcessTemplate(DSWorkflow ds)
        {
            return Guid.Empty;
        }

        public DSWorkflow CheckInActivities(Guid rootActivityOID, DSWorkflow offlineCache)
        {
            return null;
        }

        public int Suspend(Guid activityId, out DSWorkflow changes)
        {
            changes = null;
            return 0;
        }

        /// <summary>
        /// Not supported when offline.
        /// </summary>
        public Guid CopyProcessTemplate(Guid templateId)
        {
            return Guid.Empty;
        }

        public void UpdateTemplateAdministrationInfo(Guid activityId, string category, string version, bool isActive)
        {
        }

        public int UpdateWorkItemComment(DSWorkflow ds, Guid workItemId, out DSWorkflow changes)
        {
            changes = null;
            return 0;
        }

        public DSWorkflow GetAllProcesses()
        {
            return null;
        }

        #region IWorkflow members - related processes

        public Guid[] GetRelatedChildProcessIds(Guid activityId)
        {
            return null;
        }

        public Guid GetRelatedParentProcessId(Guid activityId)
        {
            return Guid.Empty;
        }

        public DSWorkflow GetRelatedProcesses(Guid activityId)
        {
            return null;
        }

        #endregion IWorkflow members - related processes

        public DSWorkflow GetActivitiesByIds(Guid[] activityOIDs)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Returns the template.
        /// </summary>
        public DSWorkflow GetAllTemplates()
        {
            if (_templates != null) return _templates.Copy() as DSWorkflow;
            
            _templateMap = new Dictionary<Guid, string>();

            DSWorkflow ds = new DSWorkflow();
            
            // look in template folder
            string[] files = GetAllTemplatesFileNames();
            if (files == null) return ds;
            foreach (string fileName in files)
            {
                DSWorkflow currentDs = new DSWorkflow();
                try
                {
                    DSWorkflow dsTemplate = ReadTemplateFile(fileName, true);

                    ds.Merge(dsTemplate);
                }
                catch
                {
                    // Don't stop importing other template just because this one has failed.
                }
            }

            // there is no need to keep the changes
            ds.AcceptChanges();

            _templates = ds;

            return _templates.Copy() as DSWorkflow;
        }

        /// <summary>
        /// Returns all filenames for templates within the folder specified in the config
        /// </summary>
        private string[] GetAllTemplatesFileNames()
        {
            string templateFolder = GALDALOR.BRIX.Basis.FileConfig.GetWorkflowTemplateFolder();
            if (!System.IO.Directory.Exists(templateFolder)) return null;
            
            return Directory.GetFiles(templateFolder, "*.xml");
        }

        private DSWorkflow ReadTemplateFile(string fileName, bool changeGuids)
        {
            DSWorkflow ds = new DSWorkflow();
            DSWorkflow dsTemplate = new DSWorkflow();

            dsTemplate.ReadXml(fileName);

            // get root activity
            DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(dsTemplate);
            DSWorkflow.CProjectInfo projectInfo = rootActivity.rCProjectInfo;

            Guid actOID = Guid.Empty,
                projectInfoOID = Guid.Empty,
                roleOID = Guid.Empty,
                defaultRoleOID = Guid.Empty;

            // disable constraints before importance rows
            if (changeGuids)
            {
                ds.EnforceConstraints = false;

                actOID = Guid.NewGuid();
                projectInfoOID = Guid.NewGuid();

                // root activity may not have a default role
                if (!rootActivity.IsrDefaultRoleNull()) defaultRoleOID = rootActivity.rDefaultRole;
            }

            // import project info
            ds.CProjectInfoTable.ImportRow(projectInfo);

            if (changeGuids)
            {
                // set the guid
                DSWorkflow.CProjectInfo dsProjectInfo = ds.CProjectInfoTable.FindByC_OID(projectInfo.C_OID);
                dsProjectInfo.C_OID = projectInfoOID;
            }

            // import all roles
            DSWorkflow.CRole[] roles = projectInfo.rCRoleSet();
            for (int i = 0; i < roles.Length; i++)
            {
                DSWorkflow.CRole role = roles[i];
                ds.CRoleTable.ImportRow(role);
                
                if (changeGuids) 
                {
                    DSWorkflow.CRole roleCopy = ds.CRoleTable.FindByC_OID(role.C_OID);
                    roleCopy.C_OID = Guid.NewGuid();

                    if (defaultRoleOID == role.C_OID) roleOID = roleCopy.C_OID;

                    roleCopy.rProjectInfo = projectInfoOID;
                }
            }

            // import all activities
            ds.CActivityTable.ImportRow(rootActivity);

            if (changeGuids)
            {
                DSWorkflow.CActivity rootActivityCopy = ds.CActivityTable.FindByC_OID(rootActivity.C_OID);
                rootActivityCopy.C_OID = actOID;
                rootActivityCopy.rProjectInfo = projectInfoOID;
                if (roleOID != Guid.Empty) rootActivityCopy.rDefaultRole = roleOID;
            }

            _templateMap.Add(actOID, fileName);

            if (changeGuids)
            {
                try
                {
                    ds.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    System.Data.DataRow[] rows = DSFUtility.GetRowsWithErrors(ds);

                    string msg = ex.Message + ". Count: " + rows.Length.ToString();
                }
            }

            return ds;
        }

        /// <summary>
        /// Find the template with the given root activity id.
        /// </summary>
        /// <param name="templateOID"></param>
        private DSWorkflow.CActivity FindTemplate(Guid templateOID)
        {
            if (_templateMap == null) GetAllTemplates();
            
            // check in the template map
            if (!_templateMap.ContainsKey(templateOID)) return null;

            // retrieve: get filename and read
            string fileName = _templateMap[templateOID];
            DSWorkflow ds = new DSWorkflow();

            ds.ReadXml(fileName);

            DSWorkflow.CActivity root = ActivityDSF.FindRoot(ds);

            return root;
        }

        #region IActivityUpdate Members

        public int UpdateActivity(Guid activityOid, string name, string longName, string comment, string status, out DSWorkflow changes)
        {
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateActivity: calling GetActivity, isRootActivityOID hardcoded to false");
            // get activity
            DSWorkflow.CActivity activity;
            DSWorkflow ds = GetActivity(activityOid, false, out activity);

            if (activity == null) throw new ObjectNotFoundException ("Activity not found", activityOid);
            VerifyIsCheckedOut(activity, "update");

            ActivityDSF.UpdateUserEditableAttributes(activity, name, longName, comment, status);
            
            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateActivity: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

            return 0;
        }
        public int UpdateActivity2(
            Guid activityOid,
            string name,
            string longName,
            string comment,
            string status,
            string icon,
            string clrType,
            string config,
            out DSWorkflow changes
            )
        {
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateActivity2: calling GetActivity, isRootActivityOID hardcoded to false");
            // get activity
            DSWorkflow.CActivity activity;
            DSWorkflow ds = GetActivity(activityOid, false, out activity);

            if (activity == null) throw new ObjectNotFoundException("Activity not found", activityOid);
            VerifyIsCheckedOut(activity, "update");

            activity.BeginEdit();
            if (comment != null) activity.mComment = comment;
            if (name != null) activity.mName = name;
            if (longName != null) activity.mLongName = longName;
            if (status != null) activity.mStatus = status;
            if (icon != null) activity.mIcon = icon;
            if (clrType != null) activity.mCLRType = clrType;
            if (config != null) activity.mConfig = config;
            activity.EndEdit();

            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateActivity2: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

            return 0;
        }


        public bool MoveActivity(Guid activityOID, int delta, out DSWorkflow changes)
        {
            changes = null;

            // get activity
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.MoveActivity: calling GetActivity, isRootActivityOID hardcoded to false");
            DSWorkflow.CActivity activity;
            DSWorkflow ds = GetActivity(activityOID, false, out activity);

            if (activity == null) throw new ObjectNotFoundException ("Activity not found", activityOID);

            // get parent
            DSWorkflow.CActivity parent = ActivityDSF.GetParent(activity);

            if (parent != null)
            {
                // make sure order has been set
                ActivityDSF.FixProcessOrder(parent);
            }

            int direction = 1;
            if (delta < 0) direction = -1;
            for (int i = 1; i <= Math.Abs(delta); i++)
            {
                bool found = ActivityDSF.FindRelativeSiblingAndSwapOrder(activity, direction);
                if (!found) return false;
            }

            changes = ds.GetChanges() as DSWorkflow;
            foreach (DSWorkflow.CActivity act in changes.CActivityTable.Rows)
                VerifyIsCheckedOut(act, "move");

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.MoveActivity: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

            return true;
        }
        public int UpdateProjectInfo(Guid projectInfoId, string id, string name, string targetName, string targetId, Guid targetOID, Guid externalOID, string orderId, string customerName, string customerId, string location, string description, string status, string icon, string offlineIcon, out DSWorkflow changes)
        {
            changes = null;

            // get project info
            DSWorkflow ds = GetProjectInfo(projectInfoId);
            if (ds == null) return -1;
            DSWorkflow.CProjectInfo projectInfo = ds.CProjectInfoTable.FindByC_OID (projectInfoId);

            ProjectInfoDSF.UpdateUserEditableAttributes(projectInfo, id, name, targetName, targetId, targetOID, externalOID, orderId, customerName, customerId, location, description, status);

            if (string.Compare(projectInfo.mIcon, icon, true) != 0 || string.Compare(projectInfo.mOfflineIcon, offlineIcon, true) != 0)
                ProjectInfoDSF.UpdateIcons(projectInfo, icon, offlineIcon);

            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateProjectInfo: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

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

        private void UpdateProjectInfoDateInternal(Guid projectInfoId, DateTime date, string attributeName, out DSWorkflow changes)
        {
            changes = null;
            
            // get project info
            DSWorkflow ds = GetProjectInfo(projectInfoId);
            if (ds == null) return;

            DSWorkflow.CProjectInfo projectInfo = ds.CProjectInfoTable.FindByC_OID(projectInfoId);
            if (projectInfo == null) throw new ObjectNotFoundException ("Project info not found", projectInfoId);

            bool isNull = false;

            TimeSpan span = date - DateTime.MinValue;
            if (span.Days <= 1) isNull = true;

            switch (attributeName)
            {
                case "mCreatedDate":
                    projectInfo.mCreatedDate = date;
                    break;
                case "mStartDate":
                    if (isNull) projectInfo.SetmStartDateNull();
                    else projectInfo.mStartDate = date;
                    break;
                case "mCompletionDate":
                    if (isNull) projectInfo.SetmCompletionDateNull();
                    else projectInfo.mCompletionDate = date;
                    break;
                case "mVerificationDate":
                    if (isNull) projectInfo.SetmVerificationDateNull();
                    else projectInfo.mVerificationDate = date;
                    break;
            }

            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateProjectInfoDateInternal: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);
        }

        public void UpdateProjectInfoOnHold(Guid projectInfoId, bool onHold, string onHoldNote, out DSWorkflow changes)
        {
            changes = null;
            
            // get project info
            DSWorkflow ds = GetProjectInfo(projectInfoId);
            if (ds == null) return;

            DSWorkflow.CProjectInfo projectInfo = ds.CProjectInfoTable.FindByC_OID(projectInfoId);
            if (projectInfo == null) throw new ObjectNotFoundException ("Project info not found", projectInfoId);

            if (projectInfo.mOnHold != onHold) projectInfo.mOnHold = onHold;
            if (string.Compare (projectInfo.mOnHoldNote, onHoldNote, false) != 0) projectInfo.mOnHoldNote = onHoldNote;

            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateProjectInfoOnHold: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);
        }

        #endregion

        #region recursive activities

        public int AddActivity(DSWorkflow ds, Guid activityId, out DSWorkflow changes)
        {
            changes = null;

            // get activity
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityId);
            if (activity == null) return 1;

            // get parent
            DSWorkflow.CActivity parent = ActivityDSF.GetParent(activity);
            if (parent == null) return 1;
            
            OfflineDSF.MarkAsOffline(parent, activity);
            ActivityDSF.FixProcessOrder(parent);
            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.AddActivity: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

            return 0;
        }

        public int DeleteActivity(Guid activityId, out DSWorkflow changes)
        {
            
            // get activity
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.DeleteActivity: calling GetActivity, isRootActivityOID hardcoded to false");
            DSWorkflow.CActivity activity;
            DSWorkflow ds = GetActivity(activityId, false, out activity);

            if (activity == null) throw new ObjectNotFoundException ("Activity not found", activityId);
            VerifyIsCheckedOut(activity, "delete");

            ActivityDSF.Delete (activity);
            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.DeleteActivity: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

            return 0;
        }

        public bool DeleteProcess(Guid rootActivityId, out string message)
        {
            message = "";

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.DeleteProcess: calling OfflineCacheManager.Instance.GetProcessFromCache, isRootActivityOID hardcoded to true");
            bool isOffline;
            DSWorkflow ds = OfflineCacheManager.Instance.GetProcessFromCache(rootActivityId, true, UserInfo, out isOffline);

            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID (rootActivityId);

            if (activity == null)
            {
                message = "Job not found";
                return false;
            }
            if (!isOffline)
            {
                message = "Cannot delete a job created online while off-line";
                return false;
            }

            string processId = activity.C_OID.ToString();

            IOffline business = BasisCommon.CreateObjectFromType(activity.rCProjectInfo.mClientBehaviourCLRType) as IOffline;            
            if (business != null)
            {
                business.Initialise(UserInfo, BFConnectionType.Offline);
                ContextPropertyCollection context = ContextDSF.CreateContext(ContextTypeEnum.ClientBehaviourContext, activity);
                if (!business.Discard(processId, ds, rootActivityId, context, null, out message)) return false;
            }

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.DeleteProcess: calling OfflineCacheManager.Instance.DeleteProcessFromCache");
            OfflineCacheManager.Instance.DeleteProcessFromCache(rootActivityId, UserInfo);
            OfflineManager.Instance.DeleteSession(UserInfo.UserName, processId);

            return true;
        }

        #endregion

        #region data items

        public Guid AddDataItem(Guid activityOID, string name, string description, UsageTypeEnum usageType, bool visibleToChildren, bool requiredIn, bool requiredOut, object dataItemvalue, string displayValue, Guid rProducing, out DSWorkflow changes)
        {
            // get activity
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.AddDataItem: calling GetActivity, isRootActivityOID hardcoded to false");
            DSWorkflow.CActivity activity;
            DSWorkflow ds = GetActivity(activityOID, false, out activity);

            if (activity == null) throw new ObjectNotFoundException ("Activity not found", activityOID);
            VerifyIsCheckedOut(activity, "add data item to");

            DSWorkflow.CDataItem producingItem = null;
            if (rProducing != Guid.Empty)
            {
                producingItem = ds.CDataItemTable.FindByC_OID(rProducing);
                if (producingItem == null) throw new WorkflowException("Could not find the producting data item", rProducing);
            }

            // check if there is a data item with the same name
            DSWorkflow.CDataItem item1 = DataItemDSF.FindNamedDataItem(activity, name);
            if (item1 != null) throw new WorkflowException ("Cannot add duplicate data item to activity", activityOID);

            // have to build a dummy context property to retrieve value as object
            ContextProperty prop = new ContextProperty("Dummy", dataItemvalue);

            DSWorkflow.CDataItem item = DataItemDSF.Create(ds, name, description, usageType, requiredIn, requiredOut, visibleToChildren, prop.TypeId, prop.ValueAsString, displayValue, activity, producingItem);
            if (rProducing != Guid.Empty) ActivityDSF.PullDataItemValuesFromProducers(activity);

            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.AddDataItem: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

            return item.C_OID;
        }

        public void DeleteDataItem(Guid activityOID, Guid dataItemOID, out DSWorkflow changes)
        {
            // get activity
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.DeleteDataItem: calling GetActivity, isRootActivityOID hardcoded to false");
            DSWorkflow.CActivity activity;
            DSWorkflow ds = GetActivity(activityOID, false, out activity);

            if (activity == null) throw new ObjectNotFoundException ("Activity not found", activityOID);
            VerifyIsCheckedOut(activity, "delete data item from");

            DSWorkflow.CDataItem item = ds.CDataItemTable.FindByC_OID (dataItemOID);
            if (item == null) throw new WorkflowException ("Could not find data item to delete", dataItemOID);

            item.Delete();
            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.DeleteDataItem: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);
        }

        #endregion

        public Guid ImportProcessInstance(DSWorkflow dsSource, string responsibleName, string responsibleId)
        {
            DSWorkflow ds = ImportProcessInstanceInternal(dsSource, responsibleName, responsibleId);
            DSWorkflow.CActivity activity = ActivityDSF.FindRoot(ds);

            return activity.C_OID;
        }

        private DSWorkflow ImportProcessInstanceInternal(DSWorkflow dsSource, string responsibleName, string responsibleId)
        {
            // Find the activity
            DSWorkflow.CActivity activity = ActivityDSF.FindRoot(dsSource);

            if (activity == null)
                throw new ObjectNotFoundException ("No root activity was found in the process dataset.", Guid.Empty);

            DSWorkflow ds = new DSWorkflow ();

            // copy the hierarchy. isTemplate = false, dueDate = DateTime.MinValue
            DSWorkflow.CActivity activityCopy = CopyDSF.CopyActivityHierarchy (activity, ds, true, false, DateTime.MinValue, UserInfo.UserName);

            InitialiseProcessInternal("WorkflowOfflineBF.ImportProcessInstance: ", activityCopy, responsibleName, responsibleId, (DSWorkflow)null, Guid.Empty);

            return ds;
        }

        public Guid InstantiateProcessFromTemplate (Guid templateId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow sourceDs, Guid projectInfoId)
        {
            DSWorkflow ds = new DSWorkflow();

            // get and copy hierarchy
            Guid newActivityId = GetAndCopyActivityHierarchy (ds, templateId, false, dueDate);
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.InstantiateProcessFromTemplate: Instantiated process '" + newActivityId.ToString() + "' from template '" + templateId.ToString() + "'");

            // initialise root activity attributes
            DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID (newActivityId);
            if (activity == null) throw new ObjectNotFoundException ("Created activity not found", newActivityId);

            InitialiseProcessInternal("WorkflowOfflineBF.InstantiateProcessFromTemplate: ",
                activity, responsibleName, responsibleId, sourceDs, projectInfoId);

            return newActivityId;
        }

        public Guid InstantiateRelatedProcessFromTemplate(Guid templateId, Guid parentProcessId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow ds, Guid projectInfoId, bool copyProjectInfoFromParent, string type)
        {
            Guid projectId = Guid.Empty;
            Guid processId = Guid.Empty;

            // get parent workflow and activity
            DSWorkflow parentProcess = GetProcess(parentProcessId, false);
            DSWorkflow.CActivity parentActivity = parentProcess.CActivityTable.FindByC_OID(parentProcessId);

            IBehaviourServer server = BehaviourServerDSF.GetApplicationServerBehaviour(parentActivity);

            // pre process
            bool result = true;
            if (server != null) result = server.BeforeCreatingRelatedChildProcess(this, parentProcess, templateId);
            if (!result) return Guid.Empty;
            
            if (parentActivity == null) throw new ObjectNotFoundException ("Process specified by parentProcessId not found", parentProcessId);

            if (copyProjectInfoFromParent)
                processId = InstantiateProcessFromTemplate (templateId, responsibleName, responsibleId, dueDate, parentProcess, parentActivity.rProjectInfo);
            else
                processId = InstantiateProcessFromTemplate (templateId, responsibleName, responsibleId, dueDate, ds, projectInfoId);

            DSWorkflow childProcess = GetProcess (processId, false);

            CreateRelatedProcessRelationshipInternal (parentProcess, parentProcessId, childProcess, processId, type, UserInfo.FullName, UserInfo.UserName);

            // post process
            if (server != null) server.AfterCreatedRelatedChildProcess(this, parentProcess, childProcess);

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.InstantiateRelatedProcessFromTemplate: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(parentProcess, UserInfo);

            return processId;
        }

        private void CreateRelatedProcessRelationshipInternal(DSWorkflow parentProcess, Guid parentRootId, DSWorkflow childProcess, Guid childProcessId, string type, string userName, string userId)
        {
            DSWorkflow ds = parentProcess;

#if TRACE
            DSWorkflow.CActivity parentRoot = ActivityDSF.FindRoot(ds);
            string label = "Cannot create related child process of " + parentRoot.rCProjectInfo.mTemplateName;
#endif
            DSWorkflow.CActivity parentActivity = parentProcess.CActivityTable.FindByC_OID(parentRootId);
            DSWorkflow.CActivity childActivity = childProcess.CActivityTable.FindByC_OID(childProcessId);

            ds.Merge(childProcess);
            ds.AcceptChanges();

            // create relationship
            RelatedProcessDSF.Create(ds, userName, userId, type, parentActivity, childActivity);
        }
    
        private Guid GetAndCopyActivityHierarchy(DSWorkflow copyDs, Guid activityId, bool isTemplate, DateTime dueDate)
        {
            DSWorkflow.CActivity template = FindTemplate(activityId);
            if (template == null) throw new ObjectNotFoundException("Activity not found", activityId);
            // Find the activity in the template dataset
            DSWorkflow dsTemplate = template.Table.DataSet as DSWorkflow;

            // Copy the hierarchy
            DSWorkflow.CActivity activityCopy = CopyDSF.CopyActivityHierarchy(template, copyDs, false, isTemplate, dueDate, UserInfo.UserName);

            return activityCopy.C_OID;
        }

        private void InitialiseProcessInternal(string tracePrefix, DSWorkflow.CActivity rootActivity, string responsibleName, string responsibleId, DSWorkflow sourceDs, Guid projectInfoId)
        {
            DSWorkflow ds = rootActivity.Table.DataSet as DSWorkflow;

            if (projectInfoId != Guid.Empty)
            {
                DSWorkflow.CProjectInfo source = sourceDs.CProjectInfoTable.FindByC_OID(projectInfoId);
                if (source != null)
                {
                    ProjectInfoDSF.UpdateUserEditableAttributes(
                        rootActivity.rCProjectInfo,
                        source.mId, source.mName, source.mTargetName, source.mTargetId, source.mTargetOID, source.mExternalOID, source.mOrderId, source.mCustomerName,
                        source.mCustomerId, source.mLocation, source.mDescription, source.mStatus);

                    rootActivity.rCProjectInfo.mResponsibleId = responsibleId;
                    rootActivity.rCProjectInfo.mResponsibleName = responsibleName;
                }
            }

            rootActivity.mResponsibleId = responsibleId;
            rootActivity.mResponsibleName = responsibleName;

            OfflineDSF.MarkAsOffline(rootActivity, rootActivity);

            string processId = rootActivity.C_OID.ToString();
            // must create offline session now since activity name of root is from user selected activity and will be used when calling connect
            OfflineSession session = OfflineManager.Instance.CreateSession(UserInfo.UserName, processId, true);

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.InitialiseProcessInternal: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

            IBehaviourServer server = BehaviourServerDSF.GetApplicationServerBehaviour(rootActivity);
            if (server != null)
            {
                server.AfterCreatedProcess(this, ds);
                Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.InitialiseProcessInternal: calling OfflineCacheManager.Instance.SaveProcessToCache");
                OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);
            }
        }
        
        public Guid InstantiateSubProcessFromTemplate (Guid parentActivityId, string activityName, string activityLongName, Guid templateId, 
            string responsibleName, string responsibleId, DateTime dueDate)
        {
            DSWorkflow.CActivity template = FindTemplate(templateId);

            if (template == null) throw new ObjectNotFoundException("Activity not found", templateId);

            DSWorkflow ds = GetProcess (parentActivityId, false);

            DSWorkflow.CActivity parentActivity = ds.CActivityTable.FindByC_OID (parentActivityId);
            if (parentActivity == null) throw new ObjectNotFoundException ("Activity not found", parentActivityId);

            // Copy the hierarchy
            DSWorkflow.CActivity newActivity = CopyDSF.CopyActivityHierarchyIntoHierarchy (template, activityName, activityLongName, parentActivity, 
                false, dueDate, UserInfo.UserName);

            if (newActivity == null)
                throw new ObjectNotFoundException("Could not create activity", Guid.Empty);

            OfflineDSF.MarkAsOffline(parentActivity, newActivity);
            ActivityDSF.FixProcessOrder(parentActivity);

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.InstantiateSubProcessFromTemplate: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

            return newActivity.C_OID;
        }

        /// <summary>
        /// Instantiate sub process from an Ad Hoc template defined in ds
        /// </summary>
        /// <param name="parentActivityId"></param>
        /// <param name="dsTemplate"></param>
        /// <param name="templateActivityId"></param>
        /// <param name="responsibleName"></param>
        /// <param name="responsibleId"></param>
        public Guid InstantiateSubProcessFromAdHocTemplate (Guid parentActivityId, string activityName, string activityLongName, DSWorkflow dsTemplate, 
            Guid templateActivityId, string responsibleName, string responsibleId, DateTime dueDate)
        {
            DSWorkflow.CActivity template = dsTemplate.CActivityTable.FindByC_OID (templateActivityId);
            if (template == null) throw new ObjectNotFoundException("Activity not found", templateActivityId);

            DSWorkflow ds = GetProcess (parentActivityId, false);

            DSWorkflow.CActivity parentActivity = ds.CActivityTable.FindByC_OID (parentActivityId);
            if (parentActivity == null) throw new ObjectNotFoundException ("Activity not found", parentActivityId);

            // Copy the hierarchy
            DSWorkflow.CActivity newActivity = CopyDSF.CopyActivityHierarchyIntoHierarchy (template, activityName, activityLongName, parentActivity, 
                false, dueDate, UserInfo.UserName);

            if (newActivity == null)
                throw new ObjectNotFoundException("Could not create activity", Guid.Empty);

            OfflineDSF.MarkAsOffline(parentActivity, newActivity);
            ActivityDSF.FixProcessOrder(parentActivity);

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.InstantiateSubProcessFromAdHocTemplate: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);

            return newActivity.C_OID;
        }

        #region ProjectInfo

        public DSWorkflow GetProjectInfo(Guid projectInfoId)
        {
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetProjectInfo: calling OfflineCacheManager.Instance.GetProjectInfoFromCache");
            return OfflineCacheManager.Instance.GetProjectInfoFromCache(projectInfoId, UserInfo);
        }

        #endregion

        #region IDataItemUpdate Members

        public int UpdateDataItems(Guid activityId, DSWorkflow dsDataItems, Guid[] dataItemIds, out DSWorkflow changes)
        {
            changes = null;
            
            if (dataItemIds.Length == 0) return 1; 

            // get activity
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateDataItems: calling GetActivity, isRootActivityOID hardcoded to false");
            DSWorkflow.CActivity activity;
            DSWorkflow ds = GetActivity(activityId, false, out activity);

            if (activity == null) return 1;

            DSWorkflow.CDataItem[] items = new DSWorkflow.CDataItem[dataItemIds.Length];
            for (int i = 0; i < dataItemIds.Length; i++)
            {
                items[i] = dsDataItems.CDataItemTable.FindByC_OID(dataItemIds[i]);
            }

            ActivityDSF.UpdateDataItems(ds, activity, items);
            ActivityDSF.PushDataItemValuesToUsers(activity);

            changes = ds.GetChanges() as DSWorkflow;

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateDataItems: calling OfflineCacheManager.Instance.SaveProcessToCache");
            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.UpdateDataItems: Updated data items for activity '" + activityId.ToString() + "'");
            return 0;
        }
        #endregion

        public DSWorkflow GetWorklist (Guid worklistId, bool includeWorkItems)
        {
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetWorklist: calling OfflineCacheManager.Instance.GetWorklistFromCache");
            DSWorkflow ds = OfflineCacheManager.Instance.GetWorklistFromCache(UserInfo.UserName, includeWorkItems, UserInfo, false);

            // subsequent changes to the workflow dataset have to be reverted
            ds.AcceptChanges();

            DSWorkflow.CWorkList wl = WorkListDSF.FindByResponsibleId (ds, UserInfo.UserName);
            if (wl != null && worklistId != wl.C_OID)
            {
                Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetWorklist: Retrieved no worklists, worklistId='" + worklistId.ToString() + "'");
                return new DSWorkflow();
            }

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetWorklist: Retrieved worklist, worklistId='" + worklistId.ToString() + "'");
            return ds;
        }

        public DSWorkflow GetProcess (Guid activityId, bool includeWorkItems) 
        {
            // find root
            DSWorkflow.CActivity activity;
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetProcess: calling GetActivity, isRootActivityOID hardcoded to false");
            DSWorkflow ds = GetActivity(activityId, false, out activity);

            // subsequent changes to the workflow dataset have to be reverted
            ds.AcceptChanges();
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetProcess: Retrieved process with, activityId='" + activityId.ToString() + "'");
            return ds;
        }

        public DSWorkflow GetProcessWithAccess (Guid activityId, bool includeWorkItems, out ServiceAccess[] userAccess) 
        {
            userAccess = null;
            Hashtable hash = new Hashtable ();

            // get the process first
            DSWorkflow ds = (this as IWorkflow).GetProcess (activityId, includeWorkItems);

            // get project info
            DSWorkflow.CProjectInfo projectInfo = ProjectInfoDSF.GetProjectInfo (ds);
            if (projectInfo != null && projectInfo.mTemplateServiceId.Length > 0)
            {
                hash.Add (projectInfo.mTemplateServiceId, new ServiceAccess (projectInfo.mTemplateServiceId, true));
            }

            // access for each activity
            foreach (DSWorkflow.CActivity activity in ds.CActivityTable)
            {
                if (activity.mExecuteAccessServiceId.Length > 0 && !hash.Contains (activity.mExecuteAccessServiceId))
                {
                    hash.Add (activity.mExecuteAccessServiceId, new ServiceAccess (activity.mExecuteAccessServiceId, true));
                }
            }
            
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetProcessWithAccess: Retrieved process with, activityId='" + activityId.ToString() + "'");
            userAccess = new ServiceAccess[hash.Count];
            hash.Values.CopyTo (userAccess, 0);

            return ds;
        }

        public DSWorkflow GetAllWorklists ()
        {
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetAllWorklists: calling OfflineCacheManager.Instance.GetWorklistFromCache");
            DSWorkflow ds = OfflineCacheManager.Instance.GetWorklistFromCache(UserInfo.UserName, false, UserInfo, false);

            // subsequent changes to the workflow dataset have to be reverted
            ds.AcceptChanges();
            if (ds.CWorkListTable.Rows.Count > 0)
                Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetAllWorklists: Retrieved worklist for responsibleId='" + UserInfo.UserName + "'");
            else
                Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetAllWorklists: Retrieved no worklists");
            
            return ds as DSWorkflow;
        }

        public DSWorkflow GetWorklistForResponsible(string responsibleName, string responsibleId, bool create, bool includeWorkItems)
        {
            if (responsibleId != UserInfo.UserName)
                return new DSWorkflow();

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetWorklistForResponsible: calling OfflineCacheManager.Instance.GetWorklistFromCache");
            DSWorkflow ds = OfflineCacheManager.Instance.GetWorklistFromCache(responsibleId, includeWorkItems, UserInfo, false);
            if (ds.CWorkListTable.Rows.Count == 0 && create) WorkListDSF.Create (ds, responsibleName, responsibleId);

            // subsequent changes to the workflow dataset have to be reverted
            ds.AcceptChanges();

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetWorklistForResponsible: Retrieved worklist for responsibleId='" + responsibleId + "'");
            return ds;
        }

        public DSWorkflow GetAllWorklistsAccessibleForResponsible(string responsibleName, string responsibleId, bool includeWorkItems)
        {
            if (responsibleId != UserInfo.UserName)
                return new DSWorkflow();

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetAllWorklistsAccessibleForResponsible: calling OfflineCacheManager.Instance.GetWorklistFromCache");
            DSWorkflow ds = OfflineCacheManager.Instance.GetWorklistFromCache(responsibleId, includeWorkItems, UserInfo, false);

            // subsequent changes to the workflow dataset have to be reverted
            ds.AcceptChanges();

            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetAllWorklistsAccessibleForResponsible: Retrieved worklist for responsibleId='" + responsibleId + "'");
            return ds;
        }

        public DSWorkflow GetActivities(string searchCriteria, bool andCondition, bool template)
        {
            if (template)
            {
                DSWorkflow ds = GetAllTemplates();

                ContextPropertyCollection coll = new ContextPropertyCollection ();
                coll.AddCommaSeparatedContext (searchCriteria);

                if (coll.ContainsKey ("CProjectInfo.mTemplateCategory"))
                {
                    // get pattern
                    string search = coll["CProjectInfo.mTemplateCategory"].ValueAsString;

                    if (search.Length > 0)
                    {
                        // match with SQL wildcard turned into its regular expression form
                        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex (search.Replace ("%", ".*"));

                        // each project info
                        foreach (DSWorkflow.CProjectInfo p in ds.CProjectInfoTable.Rows)
                        {
                            System.Text.RegularExpressions.Match match = regEx.Match(p.mTemplateCategory);
                            // match length has to be equal template category length - it is not sufficient for Match.Success to be true
                            if (match.Length != p.mTemplateCategory.Length)
                                p.Delete();
                        }
                        ds.AcceptChanges();
                    }
                }
                
                // templates contain a dummy worklist so it will not be returned by GetWorklists

                return ds;
            }
            else
                return new DSWorkflow();
        }

        public DSWorkflow GetWorklists(string responsibleName, string responsibleId)
        {
            return new DSWorkflow();
        }

        public bool MigrateJobData(Guid activityOID, out string message)
        {
            DSWorkflow ds = GetProcess (activityOID, false);
            if (ds == null || ds.CProjectInfoTable.Count == 0)
            {
                message = "The process does not exist.";
                return false;
            }

            DSWorkflow.CProjectInfo projectInfo = ProjectInfoDSF.GetProjectInfo(ds);
            if(projectInfo != null && !string.IsNullOrEmpty(projectInfo.mTemplateName))
            {
                string clrType = GALDALOR.BRIX.Basis.BxContext.GetStringValueFromAppSettings("MigrateJobDataCLRType_" + projectInfo.mTemplateName, string.Empty);
                if (string.IsNullOrEmpty(clrType))
                    clrType = GALDALOR.BRIX.Basis.BxContext.GetStringValueFromAppSettings("MigrateJobDataCLRType_" + projectInfo.mTemplateCategory, string.Empty);

                if (!string.IsNullOrEmpty(clrType))
                {
                    IMigrateJobData api = GALDALOR.BRIX.Basis.BasisCommon.CreateObjectFromType(clrType) as IMigrateJobData;
                    if(api != null)
                    {
                        if(api.MigrateJobData(ds))
                            OfflineCacheManager.Instance.SaveProcessToCache(ds, UserInfo);
                    }
                    else
                    {
                        message = "Cannot create an instance of job data migration clr type " + clrType + ".";
                        return false;
                    }
                }
            }
            message = string.Empty;
            return true;
        }

        #region private methods

        /// <summary>
		/// Retrieve the process from the offline cache together with the activity whose OID matches the given OID.
		/// </summary>
		/// <param name="activityOID">The activity OID</param>
		/// <param name="isRootActivity">indicates whether the given OID is that of the root activity.</param>
		/// <returns>Returns the dataset containing the activity matching the activityOID.</returns>
        private DSWorkflow GetActivity(Guid activityOID, bool isRootActivity, out DSWorkflow.CActivity activity)
		{
            Trace.WriteLineIf(GALDALOR.BRIX.Tracing.Operation.TraceInfo, "WorkflowOfflineBF.GetActivity: calling OfflineCacheManager.Instance.GetProcessFromCache, isRootActivityOID=='" + isRootActivity + "'");
            bool isOffline;
            DSWorkflow ds = OfflineCacheManager.Instance.GetProcessFromCache(activityOID, isRootActivity, UserInfo, out isOffline);

            activity = ds.CActivityTable.FindByC_OID (activityOID);
            return ds;
        }

        private void VerifyIsCheckedOut(DSWorkflow.CActivity activity, string operation)
        {
            if (!ActivityDSF.IsCheckedOut(activity))
                throw new ApplicationException ("Cannot " + operation + " " + activity.mName + " when off-line since it is not checked out");
        }

        #endregion
    }
}
