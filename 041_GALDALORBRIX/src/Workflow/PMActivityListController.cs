/*
 * Keeps one DSWorkflow dataset of activities and project infos for a list view, and sends user
 * operations on selected rows to a workflow client facade. Searches go through SearchActivities to
 * the facade's query interface and come back through MergeDataSet. MergeDataSet adds helper
 * columns (relation-based project-info expressions, a selected flag, an operation-status message
 * and execution-status text), normalises newlines, then refills the shared _ds in place. Bulk
 * operations such as reassign, due-date change, complete, terminate and delete send ids to the
 * facade and then write outcomes onto the local rows, mostly through the operation-status column.
 * The facade is resolved lazily under the current OfflineMode, which BeforeEnter reads from the
 * tool context and Leave resets together with the cached facade and selection. Client behaviours
 * found per activity or project info can veto reassign, delete and role changes, or react after
 * them.
 */
namespace GALDALOR.BRIX.Workflow
{
    #region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;


#endregion using

    /// <summary>
    /// This is a generic controller that manages projectinfo and activity lists.
    /// </summary>
    public class PMActivityListController : ControllerBase
    {
        /// <summary>
        /// Names of the helper columns that AddTempColumnsToTables creates and
        /// DeleteTempColumnsFromTables removes. The string values, not the constant names, are the
        /// DataTable column names, so any grid mapping, row filter or indexer that reads these
        /// columns must use exactly these strings.
        /// </summary>
        public const string ProjectInfoIconIndexColumnName = "projectInfoIconIndex";
        public const string ProjectInfoNameColumnName = "projectInfoName";
        public const string ProjectInfoIdColumnName = "projectInfoId";
        public const string ProjectInfoResponsibleIdColumnName = "projectInfoResponsibleId";
        public const string ProjectInfoResponsibleNameColumnName = "projectInfoResponsibleName";
        public const string ProjectInfoResponsibleUnitIdColumnName = "projectInfoResponsibleIdName";
        public const string ProjectInfoResponsibleUnitNameColumnName = "projectInfoResponsibleUnitName";
        public const string ProjectInfoTargetIdColumnName = "projectInfoTargetId";
        public const string ProjectInfoTargetNameColumnName = "projectInfoTargetName";
        public const string ProjectInfoStatusColumnName = "projectInfoStatus";
        public const string ProjectInfoDescriptionColumnName = "projectInfoDescription";
        public const string ProjectInfoOnHoldColumnName = "projectInfoOnHold";
        public const string ProjectInfoOnHoldNoteColumnName = "projectInfoOnHoldNote";
        public const string ProjectInfoSentDateColumnName = "projectInfoSentDate";
        public const string ProjectInfoSentFromIdColumnName = "projectInfoSentFromId";
        public const string ProjectInfoSentFromNameColumnName = "projectInfoSentFromName";
        /// <summary>
        /// Unlike the other constants, these values are the same as the project-info field names
        /// they mirror through Parent(CActivity_rProjectInfo) expressions. The activity table
        /// therefore exposes them under the same names the project-info table uses.
        /// </summary>
        public const string ProjectInfoCreatedDate = "mCreatedDate";
        public const string ProjectInfoStartDate = "mStartDate";
        public const string ProjectInfoCompletionDate = "mCompletionDate";
        public const string ProjectInfoVerificationDate = "mVerificationDate";
        public const string ProjectInfoTemplateName = "mTemplateName";
        /// <summary>
        /// Boolean check column on the activity table. The SelectedActivities setter, UncheckAll
        /// and the "selected=True" filter in SelectedActivitiesDataView all depend on this exact
        /// value.
        /// </summary>
        public const string SelectedColumnName = "selected";
        /// <summary>
        /// Read-only text column whose expression in AddTempColumnsToTables turns the numeric
        /// mExecutionState into a display label.
        /// </summary>
        public const string ExecutionStatusColumnName = "executionStatus";
        /// <summary>
        /// Per-row result message written by the bulk operations ("OK", "Ok", "Not OK: ..." or a
        /// veto text). A null or empty value means no problem, and ActivitiesToBeReassigned relies
        /// on that.
        /// </summary>
        public const string OperationStatusColumnName = "operationStatus";
        /// <summary>
        /// Expression column holding the name of the activity's default role, read through the
        /// CActivity_rDefaultRole relation.
        /// </summary>
        public const string ResponsibleRoleColumnName = "responsibleRole";

        /// <summary>The table styles of the activity grid, by mapping name.</summary>
        public enum TableStyleLayoutEnum
        {
            tableStyleSearchActivities
        }

        /// <summary>
        /// The one dataset shared by every member. It is created on first use through MergeDataSet.
        /// Later merges clear and refill this same instance instead of swapping it, so views and
        /// bindings made on it stay attached.
        /// </summary>
        protected DSWorkflow _ds = null;

        #region ImageList

        // Used handling of the icon list for activities
        private ImageList _imageList = new ImageList();
        /// <summary>
        /// The capacity of 50 is only an initial size hint; the table grows as entries are added
        /// through the public ImageMap property.
        /// </summary>
        private Hashtable _imageMap = new Hashtable(50);
        /// <summary>
        /// Cache that ClientCommon.ResolveClientFacade fills through its ref argument. Leave sets
        /// it back to null so the next entry resolves again under whatever offline mode then
        /// applies.
        /// </summary>
        private IWorkflow _facade = null;
        /// <summary>
        /// Unknown means the mode has not been read yet. BeforeEnter replaces it from the tool
        /// context only in that state, and Leave puts it back to Unknown.
        /// </summary>
        private OfflineModeEnum _offlineMode = OfflineModeEnum.Unknown;

        #endregion

        /// <summary>
        /// Fixed identifiers for the extra project-info row and root activity that
        /// SupportIIPCreateJob adds to search results. The activity row points to the project info
        /// through the first value, so the two must stay consistent.
        /// </summary>
        public System.Guid IIPProjectInfoOID = new Guid("88477359-543D-43AE-A5F3-20CC966EB811");
        public System.Guid IIPActivityOID = new Guid("37FEE40E-8B89-4152-8DBC-F28D8F39187E");
        /// <summary>
        /// Created lazily by the SecurityIntegrator property and, unlike the facade, not cleared in
        /// Leave.
        /// </summary>
        private IOrganisation _securityIntegrator;
        /// <summary>
        /// Last array assigned through SelectedActivities. Null stands for no selection; the getter
        /// turns it into an empty array and Leave clears it.
        /// </summary>
        private DSWorkflow.CActivity[] _selectedActivities;

        /// <summary>
        /// On first access an empty DSWorkflow goes through MergeDataSet, so the helper columns
        /// exist before any search has run and bindings can be set up against them.
        /// </summary>
        public override DataSet DataSet
        {
            get
            {
                // After this call _ds is the new dataset itself, because MergeDataSet adopts the
                // first dataset it receives.
                if (_ds == null)
                    MergeDataSet(new DSWorkflow());
                return _ds;
            }
        }

        /// <summary>
        /// Behaviour cache:
        /// Avoid concurrent create of behaviours (static cache), why?
        /// correct shortly:
        /// Getting the activityBehaviour for an activity is not cheap, row-resolutions etc.
        /// Using a static cache in each form speeds the system up. 
        /// Problem: Behaviours are marked kept alive forever, make them go away when
        ///          window is closed...?
        /// </summary>
        Hashtable _behaviourCache = new Hashtable();

        #region controller events

        /// <summary>
        /// The base class decides first; if it refuses entry, the offline mode is not touched.
        /// </summary>
        public override bool BeforeEnter()
        {
            if (!base.BeforeEnter())
                return false;

            // The mode is read only while still Unknown, so a value set through OfflineMode before
            // entering is kept. When the context has no "OfflineMode" entry, ForceOnline is used.
            if (_offlineMode == GALDALOR.BRIX.Workflow.OfflineModeEnum.Unknown)
            {
                this._offlineMode = (GALDALOR.BRIX.Workflow.OfflineModeEnum)BxContext.GetEnumValueFromContext("OfflineMode", typeof(OfflineModeEnum), ToolContext, OfflineModeEnum.ForceOnline);
            }


            return true;

        }
        /// <summary>
        /// Resets the facade, the selection and the offline mode before handing over to the base.
        /// The dataset, behaviour cache and security integrator stay, so their contents survive a
        /// leave and re-entry.
        /// </summary>
        public override bool Leave()
        {

            _facade = null;
            _selectedActivities = null;
            _offlineMode = OfflineModeEnum.Unknown;

            return base.Leave();
        }

        /// <summary>
        /// ClientFacade passes this value to ResolveClientFacade on every access. Setting it before
        /// BeforeEnter skips the context lookup.
        /// </summary>
        public OfflineModeEnum OfflineMode
        {
            get { return _offlineMode; }
            set { _offlineMode = value; }

        }

        #endregion controller events

        /// <summary>
        /// Typed view of the same object DataSet returns, which after the getter runs is _ds.
        /// </summary>
        public DSWorkflow WorkflowDataSet
        {
            get
            {
                return DataSet as DSWorkflow;
            }
        }

        /// <summary>
        /// Icon list and map used for PROVIDER 
        /// used to keep track of correct icon to use
        /// </summary>
        public ImageList ImageList
        {
            get
            {
                return _imageList;
            }
        }

        /// <summary>
        /// Icon list and map used for PROVIDER 
        /// used to keep track of correct icon to use
        /// </summary>
        public Hashtable ImageMap
        {
            get
            {
                return _imageMap;
            }
        }
        /// <summary>
        /// We have three differrent workflow interfaces that you can use now: 
        ///   1) IWorkflow for working with an activ workflowexplorer
        ///   2) DesktopController
        ///   3) Offline workflow interface
        /// </summary>
        protected IWorkflow ClientFacade
        {
            // Every access calls ResolveClientFacade with the cached _facade by reference. The
            // result can be null, which is why nearly every public method checks it before doing
            // anything.
            get
            {
                return ClientCommon.ResolveClientFacade(ref _facade, DesktopController, true, OfflineMode);
            }
        }


        /// <summary>
        /// Null when there is no facade or it does not implement IWorkflowQueries; SearchActivities
        /// answers either case with an empty result.
        /// </summary>
        protected IWorkflowQueries ClientQueryFacade
        {
            get
            {
                return ClientFacade as IWorkflowQueries;
            }
        }
        /// <summary>
        /// Only a non-null result is stored, so a failed creation is attempted again on the next
        /// access.
        /// </summary>
        private IOrganisation SecurityIntegrator
        {
            get
            {
                if (_securityIntegrator == null)
                    _securityIntegrator = WFBasisCommonClient.SecurityIntegratorClient(DesktopController);
                
                return _securityIntegrator;
            }
        }
        /// <summary>
        /// Reading this property triggers facade resolution itself; it is true exactly when a
        /// facade could be obtained.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                if (ClientFacade == null)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Asks for the responsible's existing worklist by id only: empty name, no creation, no
        /// work items. Returns the first row of CWorkListTable, or null when there is no facade or
        /// no row.
        /// </summary>
        public DSWorkflow.CWorkList GetWorklist(string responsibleId)
        {
            IWorkflow clientFacade = ClientFacade;
            if (clientFacade != null)
            {
                // Any rows after the first are ignored.
                DSWorkflow worklist = clientFacade.GetWorklistForResponsible(String.Empty, responsibleId, false, false);
                if (worklist.CWorkListTable.Rows.Count > 0)
                    return worklist.CWorkListTable.Rows[0] as DSWorkflow.CWorkList;
            }
            return null;
        }
        /// <summary>
        /// Same lookup, but the caller chooses the name and whether the worklist is created and
        /// work items are included; the result is still only the first row or null.
        /// </summary>
        public DSWorkflow.CWorkList GetWorklistForResponsible(string responsibleName, string responsibleId, bool create, bool includeWorkItems)
        {
            IWorkflow clientFacade = ClientFacade;
            if (clientFacade != null)
            {
                DSWorkflow worklist = clientFacade.GetWorklistForResponsible(responsibleName, responsibleId, create, includeWorkItems);
                if (worklist.CWorkListTable.Rows.Count > 0)
                    return worklist.CWorkListTable.Rows[0] as DSWorkflow.CWorkList;
            }
            return null;
        }

        /// <summary>
        /// Returns true if the actual WorkflowExplorers' ConnectionType is ForceOffline.
        /// </summary>
        public bool IsOffline
        {
            // Checks the facade's concrete type: a WorkflowCF first, then a facade that is itself
            // an IDesktopController. Any other facade type, or no facade, counts as online.
            get
            {
                WorkflowCF wfCF = ClientFacade as WorkflowCF;

                if (wfCF != null)
                    return wfCF.ConnectionType == BFConnectionType.Offline;

                IDesktopController dc = ClientFacade as IDesktopController;

                if (dc != null)
                    return dc.ConnectionType == BFConnectionType.Offline;

                return false;
            }
        }


        /// <summary>
        /// Returns true if the actual Explorer ConnectionType is ForceOffline.
        /// </summary>
        public bool IsExplorerOffline
        {
            // Unlike IsOffline, this looks at the desktop controller's explorer connection and
            // does not touch the facade.
            get
            {
                return ClientCommon.GetExplorerConnectionType(DesktopController) == BFConnectionType.Offline;
            }
        }

        /// <summary>
        /// Sends each changed project-info row to the server in its own call, then accepts changes
        /// on the whole table so the same edits are not sent again.
        /// </summary>
        public void UpdateProjectInfo()
        {
            if (ClientFacade == null)
                return;

            // Update data
            if (WorkflowDataSet == null)
                return;

            // GetChanges returns null when nothing is added, modified or deleted, hence the null
            // test before the count test.
            DSWorkflow.CProjectInfoDataTable changedProjectInfos = (DSWorkflow.CProjectInfoDataTable)WorkflowDataSet.CProjectInfoTable.GetChanges();
            if (changedProjectInfos == null || changedProjectInfos.Rows.Count == 0)
                return;

            foreach (DSWorkflow.CProjectInfo projectInfo in changedProjectInfos.Rows)
            {

                DSWorkflow failedOperations = null;
                ClientFacade.UpdateProjectInfo(
                            projectInfo.C_OID, projectInfo.mId, projectInfo.mName, projectInfo.mTargetName, projectInfo.mTargetId,
                            projectInfo.mTargetOID, projectInfo.mExternalOID, projectInfo.mOrderId, projectInfo.mCustomerName, projectInfo.mCustomerId,
                            projectInfo.mLocation, projectInfo.mDescription, projectInfo.mStatus, projectInfo.mIcon, projectInfo.mOfflineIcon, out failedOperations);


            }

            // Reached only if every call above returned. An exception part way through skips this,
            // so all rows, including those already sent, stay pending and are sent again on the
            // next call.
            WorkflowDataSet.CProjectInfoTable.AcceptChanges();
        }

        /// <summary>
        /// Does nothing without a facade; the values go straight to the server and no local row is
        /// changed.
        /// </summary>
        public void UpdateTemplateAdminInfo(Guid activityId, string category, string version, bool isActive)
        {
            if (ClientFacade == null)
                return;

            ClientFacade.UpdateTemplateAdministrationInfo(activityId, category, version, isActive);
        }

        /// <summary>
        /// Loads the process from the server (second argument false) and writes it as XML without
        /// an inline schema. ImportTemplate reads files with the schema ignored as well.
        /// </summary>
        public void ExportProcess(Guid processOID, string fileName)
        {
            if (ClientFacade == null)
                return;

            DSWorkflow ds = ClientFacade.GetProcess(processOID, false);
            ds.WriteXml(fileName, XmlWriteMode.IgnoreSchema);
        }

        /// <summary>
        /// Checks run in order: facade, responsible, template id. rootActivityId stays Guid.Empty
        /// on every failure path, and failMessage is set on every path.
        /// </summary>
        public bool InstantiateProcessFromTemplate(Guid activityId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow.CProjectInfo projectInfo, bool instantiateAsParentProcess, bool copyProjectInfoFromParent, out Guid rootActivityId, out string failMessage)
        {
            rootActivityId = System.Guid.Empty;
            if (ClientFacade == null)
            {
                failMessage = "client facade not created, probably error connection type";
                return false;
            }

            failMessage = String.Empty;

            // Only an empty string is rejected here; a null responsibleId passes this check and
            // goes on to the facade.
            if (responsibleId == String.Empty)
            {
                failMessage = "Responsible must be selected";
                return false;
            }

            if (activityId == Guid.Empty)
            {
                failMessage = "OID not correct for template";
                return false;
            }


            // The whole dataset owning projectInfo is sent to the server, so projectInfo must
            // belong to a DSWorkflow table.
            DSWorkflow ds = projectInfo.Table.DataSet as DSWorkflow;
            Guid activityRootOID = Guid.Empty;
            try
            {
                // Runs before instantiation so the target values copied from the tool context are
                // part of the project info the server receives; it does nothing unless
                // "SetTargetID" is set.
                UpdateTargetInformationOnProjectInfo(projectInfo);

                // A parent process is created standalone; otherwise the new process is related as
                // "child" to the item under the "PLARootItemId" context key.
                if (instantiateAsParentProcess)
                    activityRootOID = ClientFacade.InstantiateProcessFromTemplate(activityId, responsibleName, responsibleId, dueDate, ds, projectInfo.C_OID);
                else
                {
                    // That key must be present and hold a Guid; otherwise the exception is caught
                    // below and reported through failMessage.
                    Guid parentActivityId = (Guid)ToolContext["PLARootItemId"].Value;
                    activityRootOID = ClientFacade.InstantiateRelatedProcessFromTemplate(activityId, parentActivityId, responsibleName, responsibleId, dueDate, ds, projectInfo.C_OID, copyProjectInfoFromParent, "child");
                }

                // Runs after the process exists, because it reads back the complete process to
                // fill its blackboard data items. That method catches its own errors, so a problem
                // there never makes instantiation return false.
                UpdateTargetInformationOnDataItems(activityRootOID);


            }
            catch (Exception ex)
            {
                // Any exception from the steps above becomes a false result, with the exception
                // message appended to a fixed prefix.
                failMessage = "Instantiation of process template failed.  " + ex.Message;
                return false;
            }

            rootActivityId = activityRootOID;
            return true;

        }

        /// <summary>
        /// An empty activity name means the new sub-process takes the parent's name; see the main
        /// overload.
        /// </summary>
        public bool AddSelectedTemplateToActivity(Guid templateId, string responsibleName, string responsibleId, DateTime dueDate, out string failMessage)
        {
            return AddSelectedTemplateToActivity(templateId, responsibleName, responsibleId, dueDate, "", out failMessage);
        }
        /// <summary>
        /// Guid.Empty as parent means the parent is taken from the desktop controller or tool
        /// context, and order -1 means the new activity is not moved.
        /// </summary>
        public bool AddSelectedTemplateToActivity(Guid templateId, string responsibleName, string responsibleId, DateTime dueDate, string activityName, out string failMessage)
        {
            Guid insertedId;
            return AddSelectedTemplateToActivity(templateId, responsibleName, responsibleId, dueDate, activityName, Guid.Empty, -1,  out failMessage, out insertedId);
        }

        /// <summary>
        /// Returns true only when the server created the sub-process. insertedId is Guid.Empty on
        /// every early failure.
        /// </summary>
        public bool AddSelectedTemplateToActivity(Guid templateId, string responsibleName, string responsibleId, DateTime dueDate, string activityName, Guid parentActivityOID, int activityOrder, out string failMessage, out Guid insertedId)
        {
            insertedId = Guid.Empty;
            if (ClientFacade == null)
            {
                failMessage = "client facade not created, probably error with connection type";
                return false;
            }


            // The "PLAItemId" context key must be present even when the parent is then taken from
            // the desktop controller's current activity rather than from that key.
            if (parentActivityOID == Guid.Empty)
            {
                if(ToolContext.ContainsKey("PLAItemId") == false)
                {
                    failMessage = "Cannot find parent activity";
                    return false;
                }
                // When the desktop controller is an IWorkflowClient, its current activity is the
                // parent. If it has none, the parent stays Guid.Empty and the server call receives
                // that value.
                IWorkflowClient client = DesktopController as IWorkflowClient;
                DSWorkflow.CActivity current = null;
                if (client != null)
                {
                    current = client.GetCurrentActivity();
                    if ( current != null)
                        parentActivityOID = current.C_OID;
                }
                else
                {
                    parentActivityOID = (Guid)ToolContext["PLAItemId"].Value;
                }
            }

            // Used only to find the parent's name in the locally loaded activities. When no name
            // is given, the parent must already be in this table.
            DSWorkflow ds = DataSet as DSWorkflow;

            if (activityName == null || activityName.Length == 0)
            {
                DSWorkflow.CActivity parentActivity = ds.CActivityTable.FindByC_OID(parentActivityOID);
                activityName = parentActivity.mName;
            }
            
            failMessage = "";
            try
            {
                // The same text is passed as both name and long name of the new sub-process.
                insertedId = ClientFacade.InstantiateSubProcessFromTemplate(parentActivityOID, activityName, activityName, templateId, responsibleName, responsibleId, dueDate);
                // Reordering reads the full process from the desktop controller, so it needs an
                // IWorkflowClient; without one the resulting exception is reported through
                // failMessage.
                if (activityOrder != -1)
                {
                    IWorkflowClient client = DesktopController as IWorkflowClient;
                    DSWorkflow wfds = client.GetWorkflowProcess();

                    DSWorkflow.CActivity parentActivity = wfds.CActivityTable.FindByC_OID(parentActivityOID);

                    int childCount = ActivityDSF.GetHighestChildOrder(parentActivity);

                    if (activityOrder < childCount)
                    {
                        // Moves the new child up by the distance between the highest child order
                        // and the wanted order. Example: highest order 5, wanted 2, change = -1 *
                        // (5 - 2) = -3, so MoveActivity moves it three places up. A wanted order
                        // at or above the highest order leaves it in place.
                        int change = -1 * (childCount - activityOrder);
                        if (change < 0)
                        {
                            
                            DSWorkflow exceptions;
                            ClientFacade.MoveActivity(insertedId, change, out exceptions);
                        }
                    }
                }
            }    
            catch(Exception ex)
            {
                failMessage = "Instantiation of sub-process failed.  " + ex.Message;
                return false;
            }
            // The server's returned id decides success; Guid.Empty counts as failure even without
            // an exception.
            return insertedId != Guid.Empty;
        }

        /// <summary>
        /// Works out the process root of the given activity and opens it with that activity as the
        /// current one. A null activity or an empty root id does nothing.
        /// </summary>
        public void OpenExecutionWindow(DSWorkflow.CActivity activity)
        {
            if (activity == null)
                return;

            // Find the root to open
            Guid rootActivityId;
            // A row with no mRootOID is itself a process root.
            if( !activity.IsmRootOIDNull())
                rootActivityId = activity.mRootOID;
            else
                rootActivityId = activity.C_OID;

            if (rootActivityId == Guid.Empty)
                return;



            OpenExecutionWindow(rootActivityId, activity.C_OID, _ds, ClientFacade, DesktopController, ToolContext, OfflineMode);

            return;
        }


        /// <summary>
        /// Opens a process with its root as the current activity as well.
        /// </summary>
        public void OpenExecutionWindow(Guid rootActivityId)
        {
            if (rootActivityId == Guid.Empty)
                return;


            OpenExecutionWindow(rootActivityId, rootActivityId, _ds, ClientFacade, DesktopController, ToolContext, OfflineMode);
        }

        /// <summary>
        /// Static method extracts the locale for the activity presented or using parameter values.
        /// Used both by the Offline functionality and the normal procedure, supporting creation of forms in both locale).
        /// </summary>
        public static void OpenExecutionWindow(Guid rootActivityId, Guid currentActivityId, GALDALOR.BRIX.Workflow.DSWorkflow ds, GALDALOR.BRIX.Workflow.IWorkflow clientFacade, GALDALOR.BRIX.Win.PLA.IDesktopController desktopController, ContextPropertyCollection toolContext, OfflineModeEnum offlineMode)
        {
            // Tries three ways in turn. If the activity is found, its template's external
            // executable location is read and its client behaviour may open the job itself.
            // Otherwise a configured executable is started, and failing that the built-in
            // execution form is opened through the desktop controller.
            string executableLocation = string.Empty;
            string templateName = string.Empty;

            // Looks up the current activity first, then the root in the given dataset, and only
            // then asks the server by the current activity's id.
            GALDALOR.BRIX.Workflow.DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(currentActivityId);
            if (activity == null)
                activity = ds.CActivityTable.FindByC_OID(rootActivityId);
            if (activity == null)
            {
                // Replaces only the local reference; the caller's dataset is left unchanged.
                ds = clientFacade.GetActivitiesByIds(new Guid[] { currentActivityId });
                if (ds != null)
                    activity = ds.CActivityTable.FindByC_OID(currentActivityId);
            }

            if (activity != null)
            {
                // Requires the activity's project-info relation. The template name selects the
                // entry in the installations file.
                templateName = activity.rCProjectInfo.mTemplateName;
                executableLocation = GetTemplateExecutableLocation(templateName);

                IBehaviourClient behaviourClient = BehaviourDSF.GetApplicationClientBehaviour(activity);
                if(behaviourClient != null)
                {
                    behaviourClient.InitialiseContext(desktopController, activity, toolContext, null);
                    // When the behaviour reports that it opened the job, nothing else happens,
                    // even if an external executable is configured.
                    if (behaviourClient.OpenJob())
                        return;
                }
            }
            // A configured location must exist on disk, otherwise an ApplicationException naming
            // the template and path is thrown.
            if (string.IsNullOrEmpty(executableLocation) == false)
            {
                if (File.Exists(executableLocation) == false)
                {
                    string msg = string.Format("Cannot find the executable for template '{0}': {1}", templateName, executableLocation);
                    throw new ApplicationException(msg);
                }
                // Produces arguments such as "-j <root guid> -a <current guid>", with each Guid in
                // its default hyphenated text form.
                string invocationArgs = string.Format("-j {0} -a {1}", rootActivityId, currentActivityId);
                System.Diagnostics.Process.Start(executableLocation, invocationArgs);
            }
            else
            {
                // Without a facade the built-in form is not opened and the call returns without
                // notice.
                if (clientFacade == null)
                    return;

                string wFEFormName = "GALDALOR.BRIX.Workflow.Win.ExecutionForm,GALDALOR.BRIX.Components.Win";

                // A process checked out to the offline cache for this user opens in ForceOffline
                // mode, whatever mode the caller passed.
                if (OfflineCacheManager.Instance.IsCheckedOut(rootActivityId, true, desktopController.UserInfo))
                    offlineMode = OfflineModeEnum.ForceOffline;


                // The new window receives the current activity under "PLAItemId" and the chosen
                // offline mode under "OfflineMode", the same keys AddSelectedTemplateToActivity
                // and BeforeEnter read.
                ContextPropertyCollection controllerToolContext = new ContextPropertyCollection(2);
                controllerToolContext.Add(new ContextProperty("PLAItemId", currentActivityId));
                controllerToolContext.Add(new ContextProperty("OfflineMode", offlineMode));
                try
                {
                    if (!desktopController.CreateNewWindow(wFEFormName, rootActivityId, controllerToolContext))
                        throw new ApplicationException("Workflow Explorer cannot be opened.");
                }
                catch (Exception ex)
                {
                    // An ApplicationException with a non-empty message ends here without being
                    // rethrown, including the one raised just above when CreateNewWindow returns
                    // false. Any other exception is logged and rethrown wrapped in an
                    // ApplicationException.
                    ApplicationException sfe = ex as ApplicationException;

                    if (sfe == null || string.IsNullOrEmpty(sfe.Message))
                    {
                        PLACommon.LogException("PMActivityListController.OpenExecutionWindow", "Workflow Explorer cannot be opened.", ex, desktopController, Tracing.Operation, true);

                        throw new ApplicationException("Workflow Explorer cannot be opened.", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the XML file named by the "ExplorerInstallationsFile" app setting on every call.
        /// Returns the Location text of the first ExplorerInstallation whose TemplateName child
        /// equals templateName, or an empty string when the setting, file, entry or Location is
        /// missing.
        /// </summary>
        public static string GetTemplateExecutableLocation(string templateName)
        {
            string executableLocation = string.Empty;
            string searchPath = BxContext.GetStringValueFromAppSettings("ExplorerInstallationsFile", string.Empty);
            
            if (!string.IsNullOrEmpty(searchPath) && File.Exists(searchPath))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver set, loading does not fetch DTDs or other external resources
                // referenced by the file.
                doc.XmlResolver = null;
                doc.Load(searchPath);
                // The template name is placed inside double quotes in the XPath predicate, so it
                // is compared as a literal string.
                string xPathTemplate = string.Format("/ExplorerInstallations/ExplorerInstallation[TemplateName = \"{0}\"]", templateName);
                XmlNode explorerNode = doc.SelectSingleNode(xPathTemplate);
                if (explorerNode != null)
                {
                    XmlNode locationNode = explorerNode.SelectSingleNode("Location");
                    if (locationNode != null)
                        executableLocation = locationNode.InnerText;
                }
            }
            return executableLocation;
        }
        /// <summary>
        /// Copies the selectedActivities into the dataset causing the rows to be checked.
        /// </summary>
        public DSWorkflow.CActivity[] SelectedActivities
        {
            // Never returns null; an unset or cleared selection gives an empty array.
            get
            {
                if (_selectedActivities == null)
                    _selectedActivities = new DSWorkflow.CActivity[0];
                return _selectedActivities;
            }
            // Clears all check marks in the controller's dataset first, so the new array fully
            // replaces the earlier selection. Null clears without marking anything.
            set
            {
                // UncheckAll works only on the controller's own activity table, so activities
                // taken from another dataset keep their marks when the selection changes.
                UncheckAll();
                _selectedActivities = value;

                if (_selectedActivities == null)
                    return;

                foreach (DSWorkflow.CActivity activity in _selectedActivities)
                {
                    if( activity.Table.Columns.Contains(SelectedColumnName))
                        activity[SelectedColumnName] = true;
                }
            }
        }

        /// <summary>
        /// Implements a test-method called for initialiseRow in panachevial reassign etc.
        /// </summary>
        public DSWorkflow.CActivity[] ActivitiesToBeReassigned(DSWorkflow.CActivity[] activities)
        {
            // Keeps the activities whose operation status is null, DBNull or empty, which after
            // CanSelectedActivitiesBeReassigned means no behaviour vetoed them. Null input gives
            // null. When the status column is absent the input is returned unchanged. The column
            // check looks only at the first activity's table.
            System.Collections.ArrayList resultActivities = new System.Collections.ArrayList();
            if (activities == null)
                return null;

            // Hackedy hack, to check that activity hasnt got errors.
            if (!activities[0].Table.Columns.Contains(OperationStatusColumnName))
                return activities;

            // Example: three activities with statuses DBNull, "" and "Activity cannot be
            // reassigned directly, but only within the job." keep only the first two.
            foreach (DSWorkflow.CActivity activity in activities)
            {
                if (activity[OperationStatusColumnName] == null || activity[OperationStatusColumnName] == System.DBNull.Value)
                    resultActivities.Add(activity);
                else
                {
                    string status = (string)activity[OperationStatusColumnName];
                    if (status == null || status.Length == 0)
                        resultActivities.Add(activity);
                }
            }
            return (DSWorkflow.CActivity[])resultActivities.ToArray(typeof(DSWorkflow.CActivity));
        }


        /// <summary>
        /// Implements a test-method total test-method called for validateRow in panachevial reassign etc.
        /// </summary>
        public void CanSelectedActivitiesBeReassigned(DSWorkflow.CActivity[] activities)
        {
            // Adds the status column if the first activity's table lacks it, resets each status to
            // empty, and writes a message for each activity whose behaviour's
            // BeforeReassignActivity returns false. Activities without a behaviour stay
            // reassignable. Null or empty input does nothing.
            if (activities == null || activities.Length == 0)
                return;

            if (!activities[0].Table.Columns.Contains(OperationStatusColumnName))
                activities[0].Table.Columns.Add(OperationStatusColumnName, typeof(string));

            foreach (DSWorkflow.CActivity activity in activities)
            {
                IBehaviourClient behaviourClient = BehaviourDSF.GetApplicationClientBehaviour(activity);
                // The reset comes before the behaviour check, so an earlier veto does not stick
                // once the behaviour allows the reassignment.
                activity[OperationStatusColumnName] = string.Empty;
                if (behaviourClient != null)
                {
                    behaviourClient.InitialiseContext(DesktopController, activity, ToolContext, null);
                    if (!behaviourClient.BeforeReassignActivity())
                    {
                        activity[OperationStatusColumnName] = "Activity cannot be reassigned directly, but only within the job.";
                    }
                }
            }

        }

        /// <summary>
        /// Starts with every operation enabled and combines in the operations of each activity's
        /// behaviour through MergeOperations. Null or empty input, or activities without
        /// behaviours, leave everything enabled.
        /// </summary>
        public EnabledOperations GetEnabledOperations(DSWorkflow.CActivity[] activities)
        {
            EnabledOperations ops = EnabledOperations.CreateAllEnabled();
            if (activities != null && activities.Length > 0)
            {
                foreach (DSWorkflow.CActivity activity in activities)
                {

                    // This overload receives the controller's behaviour cache, so repeated calls
                    // for the same activities can reuse behaviours already built.
                    IBehaviourClient behaviourClient = BehaviourDSF.GetApplicationClientBehaviour(activity, _behaviourCache);
                    if (behaviourClient != null)
                    {
                        EnabledOperations activityOps = behaviourClient.GetEnabledOperations(activity);
                        ops.MergeOperations(activityOps);
                    }
                }
            }
            return ops;
        }

        /// <summary>
        /// Without the selected column, nothing is changed.
        /// </summary>
        public void UncheckAll()
        {
            DSWorkflow ds = WorkflowDataSet;
            if (ds.CActivityTable.Columns.Contains(SelectedColumnName))
            {
                foreach (DSWorkflow.CActivity activity in WorkflowDataSet.CActivityTable)
                {
                    activity[SelectedColumnName] = false;
                }
            }

        }

        public DataView SelectedActivitiesDataView
        {
            get
            {
                // A new view on each call. Rows whose selected value is null do not match the
                // filter, so only rows explicitly set to true appear.
                return new DataView(WorkflowDataSet.CActivityTable) { RowFilter = "selected=True" };
            }
        }

        /// <summary>
        /// Gets the processes from activities. The method finds all unique root processes from the selected activities.
        /// </summary>
        public Guid[] GetProcessOIDsFromActivities(DSWorkflow.CActivity[] activities)
        {
            // Find the unique process OIDs
            Hashtable uniqueProcesses = new Hashtable();
            // Collects each distinct process root id, using the activity's own id when mRootOID is
            // null. Example: A and B under root R plus the row R itself yield one entry, R.
            // Hashtable key order is not defined, so the result order is not either.
            foreach (DSWorkflow.CActivity activity in activities)
            {
                Guid processOID = activity.IsmRootOIDNull() ? activity.C_OID : activity.mRootOID;
                if (!uniqueProcesses.Contains(processOID))
                    uniqueProcesses.Add(processOID, null);
            }

            Guid[] processes = new Guid[uniqueProcesses.Keys.Count];
            uniqueProcesses.Keys.CopyTo(processes, 0);
            return processes;

        }

        /// <summary>
        /// Gets the processes from activities. The method finds all unique root processes from the selected activities.
        /// </summary>
        public Dictionary<Guid, DSWorkflow.CActivity> GetRootProcessFromActivities(DSWorkflow.CActivity[] activities)
        {
            // Find the unique process OIDs
            Dictionary<Guid, DSWorkflow.CActivity> uniqueProcesses = new Dictionary<Guid, DSWorkflow.CActivity>();
            // Same roots as GetProcessOIDsFromActivities, but the value kept for each root is the
            // first activity met for that process. That can be any activity of the process, not
            // necessarily the root row.
            foreach (DSWorkflow.CActivity activity in activities)
            {
                Guid processOID = activity.IsmRootOIDNull() ? activity.C_OID : activity.mRootOID;
                if (!uniqueProcesses.ContainsKey(processOID))
                    uniqueProcesses.Add(processOID, activity);
            }
            return uniqueProcesses;
        }

        /// <summary>
        /// Builds the criteria for a preset list mode. Every mode not handled below gives an empty
        /// collection, which SearchActivities answers with an empty result.
        /// </summary>
        public ContextPropertyCollection GetSearchCriteriaPreDefinedSearch(WorkflowModeEnum searchMode, string targetIdKey, string id, string name)
        {
            ContextPropertyCollection searchCriteria = new ContextPropertyCollection();
            ContextProperty contextProperty=null;

            switch (searchMode)
            {
                case WorkflowModeEnum.UnitWorklist:
                case WorkflowModeEnum.Worklist:
                case WorkflowModeEnum.OfflineWorklist:
                    // Personal and offline worklists use "DisplayWorkitems", which
                    // SearchActivities handles separately as a worklist load; the id is the value
                    // and the name the display value. Unit worklists filter on the unit id and on
                    // activities having a work item.
                    if (searchMode == WorkflowModeEnum.Worklist || searchMode == WorkflowModeEnum.OfflineWorklist)
                    {
                        contextProperty = new ContextProperty("DisplayWorkitems", id, PropertyType.String, name);
                        searchCriteria.Add("DisplayWorkitems", contextProperty);
                    }
                    else
                    {
                        contextProperty = new ContextProperty("CActivity.mResponsibleUnitId", id);
                        searchCriteria.Add("CActivity.mResponsibleUnitId", contextProperty);
                        contextProperty = new ContextProperty("ActivityHasWorkItem", true, PropertyType.Boolean, "True");
                        searchCriteria.Add("ActivityHasWorkItem", contextProperty);
                    }
                    break;
                case WorkflowModeEnum.Jobs:
                case WorkflowModeEnum.UnitJobs:
                case WorkflowModeEnum.TargetJobs:
                case WorkflowModeEnum.CustomerJobs:
                case WorkflowModeEnum.TemplateJobs:
                case WorkflowModeEnum.SentJobs:
                    // Job lists search root activities only, limited to the four open execution
                    // states combined into one mask.
                    contextProperty = new ContextProperty("RootsOnly", true);
                    searchCriteria.Add(contextProperty.Key, contextProperty);

                    // The flags combine into a single integer, and the server compares the
                    // execution state against that mask.
                    ExecutionStateEnum executionState = ExecutionStateEnum.NotStarted | ExecutionStateEnum.Started | ExecutionStateEnum.Suspended | ExecutionStateEnum.CheckedOut;
                    contextProperty = new ContextProperty("CActivity.mExecutionState", (int)executionState);
                    searchCriteria.Add(contextProperty.Key, contextProperty);

                    if (searchMode == WorkflowModeEnum.Jobs)
                    {
                        contextProperty = new ContextProperty("CActivity.mResponsibleId", id);
                        searchCriteria.Add("CActivity.mResponsibleId", contextProperty);
                    }
                    else if (searchMode == WorkflowModeEnum.UnitJobs)
                    {
                        contextProperty = new ContextProperty("CActivity.mResponsibleUnitId", id);
                        searchCriteria.Add("CActivity.mResponsibleUnitId", contextProperty);
                        string templateName = string.Empty;
                        // Unit jobs are further limited to one template only when the tool context
                        // supplies "TemplateName".
                        if ( ToolContext.ContainsKey("TemplateName"))
                        {
                            templateName = (string)ToolContext["TemplateName"].Value;
                            contextProperty = new ContextProperty("CProjectInfo.mTemplateName", templateName);
                            searchCriteria.Add("CProjectInfo.mTemplateName", contextProperty);
                        }
                        
                    }
                    else if (searchMode == WorkflowModeEnum.TargetJobs)
                    {
                        string targetId = string.Empty;
                        // The caller names the context key holding the target id. When the key is
                        // missing the filter value is an empty string, and the criterion is still
                        // added.
                        if (ToolContext.ContainsKey(targetIdKey))
                            targetId = (string)ToolContext[targetIdKey].Value;

                        contextProperty = new ContextProperty("CProjectInfo.mTargetId", targetId);
                        searchCriteria.Add("CProjectInfo.mTargetId", contextProperty);
                    }
                    else if (searchMode == WorkflowModeEnum.CustomerJobs)
                    {
                        string customerId = string.Empty;
                        if (ToolContext.ContainsKey("CustomerID"))
                            customerId = (string)ToolContext["CustomerID"].Value;

                        contextProperty = new ContextProperty("CProjectInfo.mCustomerId", customerId);
                        searchCriteria.Add("CProjectInfo.mCustomerId", contextProperty);
                    }
                    else if (searchMode == WorkflowModeEnum.TemplateJobs)
                    {
                        string templateName = string.Empty;
                        if (ToolContext.ContainsKey("TemplateName"))
                            templateName = (string)ToolContext["TemplateName"].Value;

                        contextProperty = new ContextProperty("CProjectInfo.mTemplateName", templateName);
                        searchCriteria.Add("CProjectInfo.mTemplateName", contextProperty);
                    }
                    else if (searchMode == WorkflowModeEnum.SentJobs)
                    {
                        contextProperty = new ContextProperty("CProjectInfo.mSentFromId", id);
                        searchCriteria.Add("CProjectInfo.mSentFromId", contextProperty);
                    }

                    break;
                // Offline jobs need only the checked-out state and are flagged as an advanced
                // search, so SearchActivities queries with its all flag set.
                case WorkflowModeEnum.OfflineJobs:
                    ExecutionStateEnum myExecutionState = ExecutionStateEnum.CheckedOut;
                    contextProperty = new ContextProperty("CActivity.mExecutionState", (int)myExecutionState, PropertyType.Int, "");
                    searchCriteria.Add("CActivity.mExecutionState", contextProperty);
                    contextProperty = new ContextProperty("AdvancedSearch", true);
                    searchCriteria.Add("AdvancedSearch", contextProperty);
                    break;
            }
            return searchCriteria;
        }
        /// <summary>
        /// Appends the user name and today's date to a non-empty comment, for example "Please
        /// check" becomes "Please check (&lt;user name&gt; &lt;yyyy-MM-dd&gt;)". Null or empty is
        /// returned unchanged.
        /// </summary>
        protected string GetCommentWithNameAndDate(string comment)
        {
            if (string.IsNullOrEmpty(comment))
                return comment;
            return string.Format("{0} ({1} {2})", comment, DesktopController.UserInfo.UserName, DateTime.Now.ToString("yyyy-MM-dd"));

        }

        /// <summary>
        /// Loops through the selected activities and saves changes, however - 
        /// 
        /// - if the activity changed deadline also now change the deadlines for other activities
        ///   with the same role (for the local dataset only)
        ///    
        /// - change the comment for all roots and workitem activities 
        /// </summary>
        public bool ChangeDueDate(DSWorkflow.CActivity[] activities, DateTime dueDate, string comment)
        {
            // Sends all ids in one server call, reads failed ids from the returned string, and
            // updates only the successful rows locally. It may also spread the date to rows
            // sharing a default role and the comment to the roots and work-item activities of each
            // process. Returns the facade's result.
            string failedOperation = null;

            if (ClientFacade == null)
                throw new ApplicationException("Cannot create instance of client facade");


            // The activities array must be non-null; its ids are copied in order.
            Guid[] activityIds = new Guid[activities.Length];
            int counter = 0;
            foreach (DSWorkflow.CActivity act in activities)
            {
                DSWorkflow.CActivity activity = act;
                activityIds[counter] = activity.C_OID;
                counter++;
            }
            // The comment is decorated once here and the same text is used for the server call and
            // every local update.
            comment = GetCommentWithNameAndDate(comment);
            bool response = ClientFacade.ChangeDueDate(activityIds, dueDate, comment, out failedOperation);
            
            // Besides returning the failed ids, this marks each failed row's operation status with
            // "Not OK: " and the reason.
            Hashtable failedActivities = UpdateFailedOperations(failedOperation);

            // ActivityViewer
            bool changeDueDateForRole = GALDALOR.BRIX.Basis.BxContext.GetBoolValueFromAppSettings("ChangeDueDateForRole", false);
            // When set, local due-date updates write an empty comment, and the comment is applied
            // afterwards only to qualifying rows of each affected process.
            bool allowCommentOnAllWorkItems = GALDALOR.BRIX.Basis.BxContext.GetBoolValueFromAppSettings("UpdateCommentOnRootAndWorkItemActivities", false);
            string commentToBeSent = allowCommentOnAllWorkItems? string.Empty : comment;
            // Ensures each role's activity set is walked once, however many selected activities
            // share it.
            SortedList<Guid, bool> RolesUpdated = new SortedList<Guid, bool>();

            // Remembers, per process root, the dataset holding the activity, for the comment pass
            // after the loop.
            Dictionary<Guid, DSWorkflow> processes = new Dictionary<Guid, DSWorkflow>();

            foreach (DSWorkflow.CActivity act in activities)
            {
                DSWorkflow.CActivity activity = act;
                
                // Starts from the activity's own id and replaces it with mRootOID when set, so
                // root rows map to themselves.
                Guid processOID = activity.C_OID;

                if (!activity.IsmRootOIDNull())
                    processOID = activity.mRootOID;

                if (!processes.ContainsKey(processOID))
                    processes.Add(processOID, activity.Table.DataSet as DSWorkflow);


                DSWorkflow.CRole role = null;

                // Role propagation is off unless the "ChangeDueDateForRole" app setting is true.
                if (changeDueDateForRole)
                    role = activity.rCDefaultRole;

                // BeginLoadData turns off notifications, index maintenance and constraints on the
                // table until EndLoadData at the end of this iteration.
                activity.Table.BeginLoadData();

                // Failed ids are keyed by Guid text, hence the ToString lookup.
                if (!failedActivities.ContainsKey(activity.C_OID.ToString()))
                {
                    UpdateDueDateLocally(activity, dueDate, commentToBeSent);
                }

                // Other activities with the same default role, not in the request and not failed,
                // get the new date and comment locally only; no server call is made for them here.
                if (role != null)
                {
                    if (!RolesUpdated.ContainsKey(role.C_OID))
                    {
                        DSWorkflow.CActivity[] others = role.rCActivitySet();
                        for(int counter1 = 0; counter1 < others.Length; counter1++)
                        {
                            DSWorkflow.CActivity otherActivity = others[counter1];
                            // Linear search of the request array for each role member, to skip
                            // activities handled in their own iteration.
                            DSWorkflow.CActivity foundInUpdate = Array.Find(activities, delegate(DSWorkflow.CActivity a)
						                                        { return a.C_OID == otherActivity.C_OID; });
                            if ( foundInUpdate == null)
                            {
                                if (!failedActivities.ContainsKey(otherActivity.C_OID.ToString()))
                                    UpdateDueDateLocally(otherActivity, dueDate, commentToBeSent);
                            }
                        }
                        RolesUpdated.Add(role.C_OID, true);
                    }
                }
                activity.Table.EndLoadData();
            }

            // Goes over every activity of each affected process and writes the comment where the
            // row is one of: the root itself; an activity of that process with no parent link; one
            // whose first parent link points to the root; or one that can have a work item.
            if (allowCommentOnAllWorkItems)
            {
                foreach (Guid processOID in processes.Keys)
                {
                    DSWorkflow ds = processes[processOID];
                    foreach (DSWorkflow.CActivity activity in ds.CActivityTable)
                    {
                        // Root rows have a null mRootOID and match by their own id. All other rows
                        // must carry the process id in mRootOID before the parent-link or
                        // work-item tests apply.
                        if ((activity.IsmRootOIDNull() && (activity.C_OID == processOID))
                           || (!activity.IsmRootOIDNull() && ((activity.mRootOID == processOID) &&
                                    ((activity.rRParentSet().Length == 0) ||
                                    (activity.rRParentSet().Length > 0 && activity.rRParentSet()[0].rParent == activity.mRootOID) ||
                                    (activity.mCanHaveWorkItem)
                                    ))))
                            ActivityDSF.UpdateComment(activity, comment);
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Local-only update: a date at or below DateTime.MinValue clears the due date, any other
        /// sets it. The comment goes through ActivityDSF.UpdateComment and the row is marked "OK".
        /// </summary>
        private void UpdateDueDateLocally(DSWorkflow.CActivity activity, DateTime dueDate, string comment)
        {
            if (dueDate <= DateTime.MinValue)
                activity.SetmDueDateNull();
            else
                activity.mDueDate = dueDate;
            ActivityDSF.UpdateComment(activity, comment);
            // The row's table must already have the operation-status column, as tables prepared by
            // AddTempColumnsToTables do.
            activity[OperationStatusColumnName] = "OK";
        }
        /// <summary>
        /// Sends the new comment for one activity, keeping its name, long name and status, then
        /// stores it locally. The comment is stored as given and is not decorated with name and
        /// date here.
        /// </summary>
        internal void UpdateComment(DSWorkflow.CActivity activity, string comment)
        {
            if (ClientFacade == null)
                throw new ApplicationException("Cannot create instance of client facade");

            DSWorkflow failedOperations;
            // The server call comes first, so an exception from it leaves the local comment
            // untouched.
            ClientFacade.UpdateActivity(activity.C_OID, activity.mName, activity.mLongName, comment, activity.mStatus, out failedOperations);
            activity.mComment = comment;
            // With the app setting on, the activity's own comment is blanked and the text goes to
            // the qualifying rows of its process in the same table. The activity gets it back when
            // it is itself a qualifying row.
            bool allowCommentOnAllWorkItems = GALDALOR.BRIX.Basis.BxContext.GetBoolValueFromAppSettings("UpdateCommentOnRootAndWorkItemActivities", false);
            if (allowCommentOnAllWorkItems)
            {
                activity.mComment = String.Empty;
                Guid processOID = activity.C_OID;

                if (!activity.IsmRootOIDNull())
                    processOID = activity.mRootOID;

                // The selection rule matches the one in ChangeDueDate: the root, activities
                // without a parent link, direct children of the root, or work-item activities.
                foreach (DSWorkflow.CActivity activityinOtherList in activity.Table.Rows)
                {
                    if ((activityinOtherList.IsmRootOIDNull() && (activityinOtherList.C_OID == processOID))
                       || (!activityinOtherList.IsmRootOIDNull() && ((activityinOtherList.mRootOID == processOID) &&
                                ((activityinOtherList.rRParentSet().Length == 0) || 
                                (activityinOtherList.rRParentSet().Length >0 && activityinOtherList.rRParentSet()[0].rParent == activityinOtherList.mRootOID) || 
                                ( activityinOtherList.mCanHaveWorkItem)
                                ))))
                            activityinOtherList.mComment = comment;
                }
            }
        }
        /// <summary>
        /// Completes each distinct process behind the given activities once, then writes "Ok" or
        /// the server's failure message into every given activity's operation status.
        /// </summary>
        public void CompleteProcesses(DSWorkflow.CActivity[] activities)
        {
            BxAssert.ArgNotNull(activities, "activities");
            if (ClientFacade == null)
                throw new ApplicationException("Cannot create instance of client facade");

            // First compute the unique process oids from the selected activities
            Guid[] processOIDs = GetProcessOIDsFromActivities(activities);

            // Now, complete all processses
            bool result;
            string msg;
            Hashtable failedProcesses = new Hashtable();
            foreach (Guid processOID in processOIDs)
            {
                // A false result records the returned message under the process id; a successful
                // process gets no entry.
                result = ClientFacade.CompleteHierarchy2(processOID, out msg);
                
                if (!result)
                    failedProcesses[processOID] = msg;
            }
            // Each activity takes its process's failure message. A non-root row finds it through
            // mRootOID, a root row through its own id.
            foreach (DSWorkflow.CActivity activity in activities)
            {
                string failedMsg = "Ok";
                // Failures are keyed by Guid here, not by Guid text as in UpdateFailedOperations.
                if (!activity.IsmRootOIDNull() && failedProcesses.ContainsKey(activity.mRootOID))
                    failedMsg = (string)failedProcesses[activity.mRootOID];

                if (failedProcesses.ContainsKey(activity.C_OID))
                    failedMsg = (string)failedProcesses[activity.C_OID];

                activity[OperationStatusColumnName] = failedMsg;
            }
        }


        /// <summary>
        /// Terminates each distinct process once; an exception marks that process as failed with
        /// its message, and the loop carries on with the others.
        /// </summary>
        public void TerminateProcesses(DSWorkflow.CActivity[] activities)
        {
            BxAssert.ArgNotNull(activities, "activities");
            if (ClientFacade == null)
                throw new ApplicationException("Cannot create instance of client facade");

            // First compute the unique process oids from the selected activities
            Guid[] processOIDs = GetProcessOIDsFromActivities(activities);

            // Now, Terminate all processses
            DSWorkflow failedOperations;
            Hashtable failedProcesses = new Hashtable();
            foreach (Guid processOID in processOIDs)
            {
                try
                {
                    // Only an exception counts as failure here; the returned failedOperations
                    // dataset is not inspected.
                    ClientFacade.Terminate(processOID, out failedOperations);
                }
                catch (Exception ex)
                {
                    failedProcesses[processOID] = ex.Message;
                }
            }
            // Same write-back as CompleteProcesses: "Ok" unless the activity's process, found by
            // mRootOID or own id, failed.
            foreach (DSWorkflow.CActivity activity in activities)
            {
                string failedMsg = "Ok";
                if (!activity.IsmRootOIDNull() && failedProcesses.ContainsKey(activity.mRootOID))
                    failedMsg = (string)failedProcesses[activity.mRootOID];

                if (failedProcesses.ContainsKey(activity.C_OID))
                    failedMsg = (string)failedProcesses[activity.C_OID];

                activity[OperationStatusColumnName] = failedMsg;
            }
        }
        /// <summary>
        /// Deletes each distinct process behind the activities. Failures are collected into
        /// message, one "Unable to delete: ..." line each, and the result turns false. A veto from
        /// a behaviour skips that process without a message and without changing the result.
        /// </summary>
        public bool DeleteProcesses(DSWorkflow.CActivity[] activities, out string message)
        {
            message = "";

            bool result = true;
            BxAssert.ArgNotNull(activities, "activities");
            if (ClientFacade == null)
                throw new ApplicationException("Cannot create instance of client facade");

            // First compute the unique process oids from the selected activities
            Dictionary<Guid, DSWorkflow.CActivity> processes = GetRootProcessFromActivities(activities);


            foreach (KeyValuePair<Guid, DSWorkflow.CActivity> kvp in processes)
            {
                // Must put in try/catch here due to clossing windows.

                try
                {
                    bool OK = true;
                    Guid processOID = kvp.Key;
                    DSWorkflow.CActivity rootActivity = kvp.Value;

                    bool good = false;
                    string fails = "";
                    // The process's window is closed before any deletion attempt, including when a
                    // behaviour later vetoes the delete.
                    DesktopController.DestroyWindow(processOID);


                    // Checked-out processes are deleted from the offline store through a
                    // WorkflowOfflineBF for the current user, with no behaviour check.
                    if (ActivityDSF.IsCheckedOut(rootActivity))
                    {
                        WorkflowOfflineBF wfBF = new WorkflowOfflineBF(DesktopController.UserInfo);
                        good = wfBF.DeleteProcess(processOID, out fails);
                    }
                    else
                    {
                        // The behaviour is taken from the project info of the activity kept for
                        // this process.
                        IBehaviourClient behaviourClient = BehaviourDSF.GetApplicationClientBehaviour(rootActivity.rCProjectInfo);
                        if (behaviourClient != null)
                        {
                            // The behaviour is given the complete process read from the server,
                            // with a client-behaviour context built from it, so its veto can
                            // depend on data not present in the list.
                            DSWorkflow processCompleteInfo = _facade.GetProcess(rootActivity.C_OID, false);
                            DSWorkflow.CActivity completeActivity = processCompleteInfo.CActivityTable.FindByC_OID(rootActivity.C_OID);

                            ContextPropertyCollection behaviourToolContext = ContextClientDSF.CreateContext(ContextTypeEnum.ClientBehaviourContext, completeActivity);

                            behaviourClient.InitialiseContext(DesktopController, completeActivity, behaviourToolContext, null);
                            OK = behaviourClient.BeforeDeleteProcess();
                        }
                        // OK stays true when there is no behaviour, so only an explicit false from
                        // BeforeDeleteProcess skips the process.
                        if (!OK)
                        {
                            continue;
                        }


                        good = ClientFacade.DeleteProcess(processOID, out fails);

                    }
                    // A false result adds the returned fails text as a line, separated from
                    // earlier lines by a newline.
                    if (!good)
                    {
                        if (!good)
                        {
                            result = false;
                            if (message.Length > 0)
                                message = message + System.Environment.NewLine;
                            message = message + "Unable to delete: " + fails;
                        }
                    }
                }
                catch (Exception ex)
                {
                    result = false;
                    if (message.Length > 0)
                        message = message + System.Environment.NewLine;
                    message = message + "Unable to delete: " + ex.Message;
                }
            }
            return result;
        }
        /// <summary>
        /// Assigns a responsible to a named role of a loaded root activity. The root must be in the
        /// local table. If the role exists, its behaviour may veto before the server is called.
        /// After the call the local role and its activities are updated and the behaviour is told
        /// the old values.
        /// </summary>
        public void AssignResponsibleToRole(Guid rootId, string roleName, string responsibleName, string responsibleId, string comment)
        {
            if (ClientFacade == null)
                return;

            IBehaviourClient behaviourClient = null;
            // The root activity must be loaded locally, because its project info is used to find
            // the role by name.
            DSWorkflow.CActivity rootActivity = WorkflowDataSet.CActivityTable.FindByC_OID(rootId);
            DSWorkflow.CRole role = RoleDSF.FindByName(rootActivity.rCProjectInfo, roleName);
            Boolean OK = true;
            // If no role of that name exists, the server is still called, but no behaviour check
            // and no local update take place.
            if (role != null)
            {
                behaviourClient = BehaviourDSF.GetApplicationClientBehaviour(rootActivity.rCProjectInfo);
                if (behaviourClient != null)
                {
                    behaviourClient.InitialiseContext(DesktopController, null, ToolContext, null);
                    OK = behaviourClient.BeforeRoleUpdate(role, responsibleId, responsibleName);
                }
            }
            if ( !OK )
                return;

            // The server receives the comment decorated with user name and date.
            comment = GetCommentWithNameAndDate(comment);
            ClientFacade.AssignResponsibleToRole(rootId, roleName, responsibleName, responsibleId, true, comment);

            // Every local activity whose default role is this role takes the new responsible id
            // and name.
            if (role != null)
            {

                foreach (DSWorkflow.CActivity activity in WorkflowDataSet.CActivityTable.Rows)
                {
                    if (activity.rCDefaultRole != null && activity.rDefaultRole == role.C_OID)
                    {
                        activity.mResponsibleId = responsibleId;
                        activity.mResponsibleName = responsibleName;
                    }
                }
                // Old values are captured before they are overwritten, so AfterRoleUpdate can
                // compare the old and new responsible.
                string oldResponsibleId = role.mResponsibleId;
                string oldResponsibleName = role.mResponsibleName;

                role.mResponsibleId = responsibleId;
                role.mResponsibleName = responsibleName;
                if (behaviourClient != null)
                    behaviourClient.AfterRoleUpdate(role, oldResponsibleId, oldResponsibleName);
            }
        }

        /// <summary>
        /// Collects the ids and delegates to the Guid overload. An empty array returns false
        /// without a server call, and null responsibleId or comment fail the assertions.
        /// </summary>
        public bool Reassign(DSWorkflow.CActivity[] activities, string responsibleName, string responsibleId, string comment)
        {
            if (ClientFacade == null)
                throw new ApplicationException("Cannot create instance of client facade");

            // This check comes before the assertions, so an empty array with null arguments still
            // just returns false.
            if (activities.Length == 0)
                return false;

            System.Collections.ArrayList ids = new System.Collections.ArrayList();

            BxAssert.ArgNotNull(responsibleId, "ResponsibleId");
            BxAssert.ArgNotNull(comment, "Comment");

            foreach (DSWorkflow.CActivity activity in activities)
            {
                ids.Add(activity.C_OID);
            }
            Guid[] activityIds = (Guid[])ids.ToArray(typeof(Guid));
            return Reassign(activityIds, responsibleName, responsibleId, comment);
        }


        /// <summary>
        /// Sends the reassignment in one call and then updates each successful activity found in
        /// the local table. The facade's boolean is returned unchanged.
        /// </summary>
        public bool Reassign(Guid[] activitiesId, string responsibleName, string responsibleId, string comment)
        {

            if (ClientFacade == null)
                throw new InvalidOperationException("Cannot create instance of client facade");

            string failedOperations = null;

            BxAssert.ArgNotNull(responsibleId, "ResponsibleId");
            BxAssert.ArgNotNull(comment, "Comment");

            bool hasFailedOperations = false;
            comment = GetCommentWithNameAndDate(comment);

            
            // The failure string from the server is parsed below; ids listed there are skipped in
            // the local update and marked "Not OK" by UpdateFailedOperations.
            hasFailedOperations = ClientFacade.ReassignActivities(activitiesId, responsibleName, responsibleId, comment, out failedOperations);
            Hashtable htFailedIds = UpdateFailedOperations(failedOperations);
            foreach (Guid activityID in activitiesId)
            {
                // Ids that are not in the local table are skipped as well.
                if (htFailedIds.ContainsKey(activityID.ToString()))
                    continue;

                DSWorkflow.CActivity activity = WorkflowDataSet.CActivityTable.FindByC_OID(activityID);
                if (activity != null)
                {
                    activity.mResponsibleName = responsibleName;
                    activity.mResponsibleId = responsibleId;
                    activity.mComment = comment;

                    // For a root row the project info's responsible is changed too, keeping the
                    // job-level and root-level responsible the same locally.
                    if (activity.IsmRootOIDNull())
                    {
                        activity.rCProjectInfo.mResponsibleName = activity.mResponsibleName;
                        activity.rCProjectInfo.mResponsibleId = activity.mResponsibleId;
                    }
                    if (activity.Table.Columns.Contains(OperationStatusColumnName))
                        activity[OperationStatusColumnName] = "OK";

                    // The behaviour is notified after the local row already shows the new
                    // responsible.
                    IBehaviourClient behaviourClient = BehaviourDSF.GetApplicationClientBehaviour(activity);
                    if (behaviourClient != null)
                    {
                        behaviourClient.InitialiseContext(DesktopController, activity, ToolContext, null);
                        behaviourClient.AfterReassignActivity();
                    }
                }
            }
            // This is the facade's return value as it came back; failures for individual ids are
            // reported in the operation-status column.
            return hasFailedOperations;
        }

        /// <summary>
        /// Uses searchcriteria to get activities.
        /// </summary>
        public DSWorkflow SearchActivities(ContextPropertyCollection searchCriteria)
        {
            // Every path ends in MergeDataSet, so the result is always the controller's own
            // dataset, cleared and refilled. Without a facade, a query facade or criteria, that
            // dataset becomes empty.
            DSWorkflow processDs = null;
            bool all = false;
            bool templates = false;
            if (ClientFacade == null || ClientQueryFacade == null)
                return MergeDataSet(new DSWorkflow());

            if (searchCriteria == null || searchCriteria.Count == 0)
                return MergeDataSet(new DSWorkflow());

            // A worklist request bypasses the query interface. It loads the responsible's worklist
            // with creation and work items on, and server errors are reported and replaced by an
            // empty dataset.
            if (searchCriteria.ContainsKey("DisplayWorkitems"))
            {
                string displayWorklist = searchCriteria["DisplayWorkitems"].DisplayValue;
                string displayWorklistId = (string)searchCriteria["DisplayWorkitems"].Value;
                try
                {
                    // The value is the responsible id and the display value is the responsible
                    // name, as GetSearchCriteriaPreDefinedSearch sets them.
                    processDs = ClientFacade.GetWorklistForResponsible(displayWorklist, displayWorklistId, true, true);
                }
                catch (Exception e1)
                {
                    ToolBoxCommon.HandleExcption("PMActivityListController.SearchActivities", "Search activities", "Error during call to server.", e1, DesktopController);
                    processDs = new DSWorkflow();
                }

                // When fully online, jobs created offline and held in the offline cache are added
                // to the worklist as well.
                if (DesktopController.ConnectionType != BFConnectionType.Offline && OfflineMode != OfflineModeEnum.ForceOffline)
                {
                    OfflineCacheManager.Instance.AddOfflineJobsCreatedOfflineToWorklist(processDs,DesktopController.UserInfo);
                }
                return MergeDataSet(processDs);
            }

            
            // The first matching key decides the mode. Templates set both flags, a general search
            // clears all, and advanced, specific-field and unrecognised searches set all.
            if (searchCriteria.ContainsKey("DisplayTemplates"))
            {
                all = true;
                templates = true;
            }
            else if (searchCriteria.ContainsKey("GeneralSearch"))
            {
                all = false;
                bool rootOnly = searchCriteria.ContainsKey("RootsOnly");
                // The general search text replaces the whole criteria collection; only the
                // presence of "RootsOnly" is carried over.
                searchCriteria = CreateGeneralSearchCriteria((string)searchCriteria["GeneralSearch"].Value, rootOnly);
            }
            else if (searchCriteria.ContainsKey("AdvancedSearch"))
            {
                all = true;
            }
            else if (searchCriteria.ContainsKey("SpecificFieldSearch"))
            {
                ExecutionStateEnum executionState = ExecutionStateEnum.NotStarted | ExecutionStateEnum.Started | ExecutionStateEnum.Suspended | ExecutionStateEnum.CheckedOut;
                // A specific-field search is limited to the four open execution states.
                searchCriteria.Add("CActivity.mExecutionState", new ContextProperty("CActivity.mExecutionState", (int)executionState));
                all = true;
            }

            else
            {
                all = true;
            }


            // The server receives the criteria as a single comma-separated string built by the
            // collection.
            string strSearchCriteria = searchCriteria.GetCommaSeparatedContext();
            try
            {
                processDs = ClientQueryFacade.GetActivities(strSearchCriteria, all, templates);
                // The extra job entry is added only after a successful fetch, never to the empty
                // dataset used after an error.
                SupportIIPCreateJob(processDs);
            }
            catch (Exception e2)
            {
                ToolBoxCommon.HandleExcption("PMActivityListController.SearchActivities", "Search activities", "Error during call to server.", e2, DesktopController);
                processDs = new DSWorkflow();
            }
            return MergeDataSet(processDs);
        }
        /// <summary>
        /// When "EnableCreateIIPJob" is set in the context or app settings, adds one template
        /// project-info row and one root activity with the fixed ids to the search result. Any
        /// error is logged instead of thrown, so the search result still comes back.
        /// </summary>
        private void SupportIIPCreateJob(DSWorkflow ds)
        {
            try
            {
                if (ds == null)
                    return;

                // The tool context is checked first, then app settings, with false as the default.
                bool show = BxContext.GetBoolValueFromContextOrAppSettings("EnableCreateIIPJob", ToolContext, false);

                if (!show)
                    return;


                string iconName = "IIP job32x32,NauticusResources";
                // Every field is set explicitly, and the row is marked as an active template with
                // execution state 1.
                DSWorkflow.CProjectInfo iipProject = ds.CProjectInfoTable.NewCProjectInfo();
                iipProject.C_OID = IIPProjectInfoOID;
                iipProject.C_UID = "MANUAL";
                iipProject.mTemplateName = "IIP Job";
                iipProject.mExecutionState = 1;
                iipProject.mIsTemplate = true;
                iipProject.mTemplateActive = true;
                iipProject.mCreatedDate = DateTime.Today;
                iipProject.mRootActivityOID = IIPActivityOID;

                iipProject.mIcon = iconName;
                iipProject.mOfflineIcon = String.Empty;
                iipProject.mBehaviourCLRType = String.Empty;
                iipProject.mClientBehaviourCLRType = String.Empty;
                iipProject.mCompletionDate = DateTime.MinValue;
                iipProject.mCustomerId = String.Empty;
                iipProject.mCustomerName = String.Empty;
                iipProject.mDescription = String.Empty;
                iipProject.mExternalOID = Guid.Empty;
                iipProject.mId = String.Empty;
                iipProject.mLocation = String.Empty;
                iipProject.mName = String.Empty;
                iipProject.mNote = String.Empty;
                iipProject.mOfflineId = Guid.Empty;
                iipProject.mOnHold = false;
                iipProject.mOnHoldNote = String.Empty;
                iipProject.mOrderId = String.Empty;
                iipProject.mResponsibleId = String.Empty;
                iipProject.mResponsibleName = String.Empty;
                iipProject.mResponsibleUnitId = String.Empty;
                iipProject.mResponsibleUnitName = String.Empty;
                iipProject.mSentDate = DateTime.MinValue;
                iipProject.mSentFromId = String.Empty;
                iipProject.mSentFromName = String.Empty;
                iipProject.mStartDate = DateTime.MinValue;
                iipProject.mStatus = String.Empty;
                iipProject.mTargetId = String.Empty;
                iipProject.mTargetName = String.Empty;
                iipProject.mTargetOID = Guid.Empty;
                iipProject.mTemplateCategory = String.Empty;
                iipProject.mTemplateServiceId = String.Empty;
                iipProject.mTemplateVersion = String.Empty;
                iipProject.mVerificationDate = DateTime.MinValue;
                iipProject.mViewerCLRType = String.Empty;
                iipProject.mViewerConfig = String.Empty;

                // A result that already holds a row with the same key makes the add throw; the
                // catch below then logs it and the row is not added again.
                ds.CProjectInfoTable.AddCProjectInfo(iipProject);

                // The activity carries no mRootOID, so the list treats it as a process root, and
                // it links to the project info through rProjectInfo.
                DSWorkflow.CActivity activity = ds.CActivityTable.NewCActivity();
                activity.C_OID = IIPActivityOID;
                activity.C_UID = "MANUAL";
                activity.mName = "IIP Job";
                activity.mAlias = "IIP Job";
                activity.mLongName = "IIP Job";
                activity.mExecutionState = 1;
                activity.mOrder = 0;

                activity.mIcon = iconName;
                activity.rProjectInfo = iipProject.C_OID;

                activity.mUnavOffline = true;
                activity.mCanAutoComplete = false;
                activity.mCanHaveWorkItem = false;
                activity.mCanReExecute = true;
                activity.mCLRType = String.Empty;
                activity.mComment = String.Empty;
                activity.mConfig = String.Empty;
                activity.mEnforceExclExec = false;
                activity.mExecuteAccessServiceId = String.Empty;
                activity.mHelpCLRType = String.Empty;
                activity.mInTransitionType = 0;
                activity.mIsMandatory = true;
                activity.mOutTransitionRule = 0;
                activity.mOutTransitionType = 0;
                activity.mPostConditionCLRType = String.Empty;
                activity.mPostConditionConfig = String.Empty;
                activity.mPreConditionCLRType = String.Empty;
                activity.mPreConditionConfig = String.Empty;
                activity.mResponsibleId = String.Empty;
                activity.mResponsibleName = String.Empty;
                activity.mResponsibleUnitId = String.Empty;
                activity.mResponsibleUnitName = String.Empty;
                activity.mStatus = String.Empty;
                activity.mUnavNoAccess = false;
                activity.mWebConfig = String.Empty;
                activity.mWebHelpTool = String.Empty;
                activity.mWebTool = String.Empty;

                ds.CActivityTable.AddCActivity(activity);

                // Accepts all pending changes in the whole result dataset, so the added rows count
                // as unchanged and are not returned by GetChanges in UpdateProjectInfo.
                ds.AcceptChanges();
            }
            catch (Exception ex)
            {
                // The user name is passed to the log when a desktop controller and user info are
                // present, otherwise an empty string.
                string useremail = (DesktopController != null && DesktopController.UserInfo != null) ? DesktopController.UserInfo.UserName : string.Empty;
                BxLog.LogException(MethodBase.GetCurrentMethod().ToString(), ex.Message, ex, useremail, null, true);
            }
        }

        /// <summary>
        /// Method finds activities that uses service ids.
        /// </summary>
        /// <returns>List of service ids needed. </returns>
        public string[] SecurityServiceRequirements(DSWorkflow.CActivity[] activities)
        {
            // Collects the distinct non-empty execute-access service ids of the activities in
            // first-seen order. Returns null, not an empty array, when there are none.
            ArrayList serviceAliasList = new ArrayList();

            foreach(DSWorkflow.CActivity activity in activities)
            {
                if(String.Empty == activity.mExecuteAccessServiceId)
                {}
                else if (!serviceAliasList.Contains(activity.mExecuteAccessServiceId))
                    serviceAliasList.Add(activity.mExecuteAccessServiceId);
            }

            // Callers must handle null, which SetSecurityServiceRequirements treats as no
            // requirements.
            string[] result = null;

            if (serviceAliasList.Count != 0)
                result = (string[])serviceAliasList.ToArray(typeof(string));

            return result;
        }

        /// <summary>
        /// Method sets the user role requirements. 
        /// </summary>
        public void SetSecurityServiceRequirements(string[] serviceAlias)
        {
            // Stores the required services in the tool context under a fixed key for whoever reads
            // it later.
            string key = "SecurityServiceRequirements";

            // The old entry is removed first, so offline mode, disabled authorisation or a null
            // argument all leave no requirements in the context.
            ToolContext.Remove(key);

            if (DesktopController.ConnectionType == BFConnectionType.Offline || !BasisCommon.UseBrixSecurityAuth)
                return;

            if (serviceAlias != null)
                ToolContext.Add(key, new ContextProperty(key, serviceAlias));

        }

        /// <summary>
        /// Turns free text into criteria: prefix matches on project name, project id, responsible
        /// id and responsible unit id; a contains match on target name; the open execution states;
        /// and optionally roots only. An empty string gives an empty collection.
        /// </summary>
        private ContextPropertyCollection CreateGeneralSearchCriteria(string searchString, bool jobsOnly)
        {
            ContextPropertyCollection result = new ContextPropertyCollection();
            if (searchString == string.Empty)
                return result;

            // '%' is the wildcard, so "AB" becomes "AB%" here and "%AB%" for the target name
            // below.
            ContextProperty cp = new ContextProperty("CProjectInfo.mName", searchString + "%");
            result.Add(cp);

            cp = new ContextProperty("CProjectInfo.mId", searchString + "%");
            result.Add(cp);

            cp = new ContextProperty("CActivity.mResponsibleId", searchString + "%");
            result.Add(cp);

            cp = new ContextProperty("CActivity.mResponsibleUnitId", searchString + "%");
            result.Add(cp);

            cp = new ContextProperty("CProjectInfo.mTargetName", "%" + searchString + "%");
            result.Add(cp);

            // Limits the general search to the four open execution states, the same mask the job
            // modes use.
            ExecutionStateEnum executionState = ExecutionStateEnum.NotStarted | ExecutionStateEnum.Started | ExecutionStateEnum.Suspended | ExecutionStateEnum.CheckedOut;
            result.Add("CActivity.mExecutionState", new ContextProperty("CActivity.mExecutionState", (int)executionState));

            if (jobsOnly)
            {
                result.Add("RootsOnly", new ContextProperty("RootsOnly", true, PropertyType.Boolean, ""));
            }
            return result;
        }
        /// <summary>
        /// Uses the desktop controller's workflow process when it is an IWorkflowClient. Otherwise
        /// it merges into one new dataset the process read from the server for each selected
        /// activity's id.
        /// </summary>
        public DSWorkflow GetProcess()
        {
            IWorkflowClient client = DesktopController as IWorkflowClient;
            if (client == null)
            {
                DSWorkflow result = new DSWorkflow();
                // This branch reads the raw field, so SelectedActivities must have been assigned
                // before the call.
                foreach (DSWorkflow.CActivity activity in _selectedActivities)
                {
                    DSWorkflow ds = ClientFacade.GetProcess(activity.C_OID , false);
                    result.Merge(ds);
                }
                return result;
            }
            else
                return client.GetWorkflowProcess();
        }

        /// <summary>
        /// Prepares the incoming dataset and makes it the controller's content. The first call
        /// adopts the instance itself; later calls clear _ds and merge the new data into it, so the
        /// object others hold stays the same. Returns _ds either way.
        /// </summary>
        public DSWorkflow MergeDataSet(DSWorkflow ds)
        {
            AddTempColumnsToTables(ds);
            FixNewLines(ds);
            // Both datasets have been through AddTempColumnsToTables, so the helper columns match
            // when merging.
            if (_ds == null)
            {
                _ds = ds;
            }
            else
            {
                // Clearing first means the result holds only the new data, not a union with the
                // previous search.
                _ds.Clear();
                _ds.Merge(ds);
            }
            return _ds;
        }

        /// <summary>
        /// Normalises line endings in the project-info description, note and on-hold note and in
        /// each activity comment, then accepts changes so this normalisation is not left as a
        /// pending edit.
        /// </summary>
        private static void FixNewLines(DSWorkflow ds)
        {
            if (ds == null)
                return;
            
            foreach (DSWorkflow.CProjectInfo pInfo in ds.CProjectInfoTable)
            {
               pInfo.mDescription = FixNewlines(pInfo.mDescription);
               pInfo.mNote = FixNewlines(pInfo.mNote);
               pInfo.mOnHoldNote = FixNewlines(pInfo.mOnHoldNote);
            }
            foreach(DSWorkflow.CActivity activity in ds.CActivityTable)
            {
               activity.mComment = FixNewlines(activity.mComment);
            }
            // Accepts every pending change in the dataset, not only those made here.
            ds.AcceptChanges();

        }
        /// <summary>
        /// The order matters. CRLF becomes LF first so it is not turned into two breaks, then lone
        /// CR becomes LF, then every LF becomes Environment.NewLine. Example: "a\r\nb\rc\n" goes to
        /// "a\nb\nc\n", then each break to the platform newline.
        /// </summary>
        private static string FixNewlines(string s)
        {
            s = s.Replace("\r\n", "\n");
            s = s.Replace("\r", "\n");
            s = s.Replace("\n", Environment.NewLine);
            return s;
        }

        /// <summary>
        /// Deletes temp columns from tables
        /// </summary>
        /// <param name="ds">the DataSet</param>
        protected virtual void DeleteTempColumnsFromTables(DSWorkflow ds)
        {
            // Removes each helper column that is present and does nothing for the others, so it
            // can run on a fresh or already prepared dataset.
            if (ds == null)
                return;

            if (ds.CProjectInfoTable.Columns.Contains(ProjectInfoIconIndexColumnName))
                ds.CProjectInfoTable.Columns.Remove(ProjectInfoIconIndexColumnName);

            if (ds.CActivityTable.Columns.Contains(ResponsibleRoleColumnName))
                ds.CActivityTable.Columns.Remove(ResponsibleRoleColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoIconIndexColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoIconIndexColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoNameColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoNameColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoIdColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoIdColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoResponsibleIdColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoResponsibleIdColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoResponsibleNameColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoResponsibleNameColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoResponsibleUnitIdColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoResponsibleUnitIdColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoResponsibleUnitNameColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoResponsibleUnitNameColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoTargetIdColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoTargetIdColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoTargetNameColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoTargetNameColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoStatusColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoStatusColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoDescriptionColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoDescriptionColumnName);

            if (ds.CActivityTable.Columns.Contains(SelectedColumnName))
                ds.CActivityTable.Columns.Remove(SelectedColumnName);

            if (ds.CActivityTable.Columns.Contains(ExecutionStatusColumnName))
                ds.CActivityTable.Columns.Remove(ExecutionStatusColumnName);

            if (ds.CActivityTable.Columns.Contains(OperationStatusColumnName))
                ds.CActivityTable.Columns.Remove(OperationStatusColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoCreatedDate))
                ds.CActivityTable.Columns.Remove(ProjectInfoCreatedDate);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoStartDate))
                ds.CActivityTable.Columns.Remove(ProjectInfoStartDate);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoCompletionDate))
                ds.CActivityTable.Columns.Remove(ProjectInfoCompletionDate);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoVerificationDate))
                ds.CActivityTable.Columns.Remove(ProjectInfoVerificationDate);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoTemplateName))
                ds.CActivityTable.Columns.Remove(ProjectInfoTemplateName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoOnHoldColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoOnHoldColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoOnHoldNoteColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoOnHoldNoteColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoSentDateColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoSentDateColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoSentFromIdColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoSentFromIdColumnName);

            if (ds.CActivityTable.Columns.Contains(ProjectInfoSentFromNameColumnName))
                ds.CActivityTable.Columns.Remove(ProjectInfoSentFromNameColumnName);

        }

        /// <summary>
        /// Adds temp columns to table
        /// </summary>
        /// <param name="ds">the DataSet</param>
        protected virtual void AddTempColumnsToTables(DSWorkflow ds)
        {
            // Rebuilds the helper columns from scratch: removes them, then adds plain columns for
            // icon index, selection and operation status, and expression columns that read the
            // default role or project info through relations or map execution state to text.
            if (ds == null)
                return;

            // Removing first means a dataset prepared before is set up again in the same way
            // instead of keeping columns from an earlier run.
            DeleteTempColumnsFromTables(ds);

            // Plain integer column with no expression; it starts empty and is not filled here.
            if (!ds.CProjectInfoTable.Columns.Contains(ProjectInfoIconIndexColumnName))
                ds.CProjectInfoTable.Columns.Add(ProjectInfoIconIndexColumnName, typeof(int));

            // Expression columns depend on the relations CActivity_rDefaultRole and
            // CActivity_rProjectInfo. Renaming either relation makes Columns.Add throw when the
            // dataset is merged.
            if (!ds.CActivityTable.Columns.Contains(ResponsibleRoleColumnName))
                ds.CActivityTable.Columns.Add(ResponsibleRoleColumnName, typeof(string), "Parent(CActivity_rDefaultRole).mName");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoIconIndexColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoIconIndexColumnName, typeof(int));

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoIdColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoIdColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mId");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoNameColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoNameColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mName");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoResponsibleIdColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoResponsibleIdColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mResponsibleId");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoResponsibleNameColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoResponsibleNameColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mResponsibleName");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoResponsibleUnitIdColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoResponsibleUnitIdColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mResponsibleUnitId");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoResponsibleUnitNameColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoResponsibleUnitNameColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mResponsibleUnitName");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoTargetNameColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoTargetNameColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mTargetName");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoStatusColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoStatusColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mStatus");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoDescriptionColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoDescriptionColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mDescription");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoTargetIdColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoTargetIdColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mTargetId");

            // Selection and operation status are plain columns holding per-row UI state. The rows
            // they belong to are replaced on each merge, so they start empty after every search.
            if (!ds.CActivityTable.Columns.Contains(SelectedColumnName))
                ds.CActivityTable.Columns.Add(SelectedColumnName, typeof(Boolean));

            if (!ds.CActivityTable.Columns.Contains(OperationStatusColumnName))
                ds.CActivityTable.Columns.Add(OperationStatusColumnName, typeof(string));

            // Built as a DataColumn with its Expression set before adding, which gives the same
            // read-only computed column as the three-argument Add.
            if (!ds.CActivityTable.Columns.Contains(ExecutionStatusColumnName))
            {
                DataColumn c = new DataColumn(ExecutionStatusColumnName, typeof(string));
                // Maps 0, 1, 2, 4, 8 and 16 to Unknown, Not started, Started, Suspended,
                // Terminated and Completed. Any other value, for example 32 or a combined 3, shows
                // as 'Checked Out'.
                c.Expression = @"IIF(mExecutionState=0,'Unknown',IIF(mExecutionState=1,'Not started',IIF(mExecutionState=2,'Started',IIF(mExecutionState=4,'Suspended',IIF(mExecutionState=8,'Terminated', IIF(mExecutionState=16,'Completed','Checked Out'))))))";
                ds.CActivityTable.Columns.Add(c);
            }

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoCreatedDate))
                ds.CActivityTable.Columns.Add(ProjectInfoCreatedDate, typeof(DateTime), "Parent(CActivity_rProjectInfo).mCreatedDate");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoStartDate))
                ds.CActivityTable.Columns.Add(ProjectInfoStartDate, typeof(DateTime), "Parent(CActivity_rProjectInfo).mStartDate");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoCompletionDate))
                ds.CActivityTable.Columns.Add(ProjectInfoCompletionDate, typeof(DateTime), "Parent(CActivity_rProjectInfo).mCompletionDate");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoVerificationDate))
                ds.CActivityTable.Columns.Add(ProjectInfoVerificationDate, typeof(DateTime), "Parent(CActivity_rProjectInfo).mVerificationDate");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoTemplateName))
                ds.CActivityTable.Columns.Add(ProjectInfoTemplateName, typeof(string), "Parent(CActivity_rProjectInfo).mTemplateName");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoOnHoldColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoOnHoldColumnName, typeof(bool), "Parent(CActivity_rProjectInfo).mOnHold");

            // The note is shown only while the project info is on hold, otherwise an empty string.
            if (!ds.CActivityTable.Columns.Contains(ProjectInfoOnHoldNoteColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoOnHoldNoteColumnName, typeof(string), "IIF(Parent(CActivity_rProjectInfo).mOnHold,Parent(CActivity_rProjectInfo).mOnHoldNote,'')");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoSentDateColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoSentDateColumnName, typeof(DateTime), "Parent(CActivity_rProjectInfo).mSentDate");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoSentFromIdColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoSentFromIdColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mSentFromId");

            if (!ds.CActivityTable.Columns.Contains(ProjectInfoSentFromNameColumnName))
                ds.CActivityTable.Columns.Add(ProjectInfoSentFromNameColumnName, typeof(string), "Parent(CActivity_rProjectInfo).mSentFromName");

        }

        /// <summary>
        /// Empties the operation status of each selected activity. It stops at the first one whose
        /// table lacks the status column, leaving later ones unchanged.
        /// </summary>
        public void ClearFailedMsg()
        {
            foreach (DSWorkflow.CActivity activity in SelectedActivities)
            {
                if (!activity.Table.Columns.Contains(OperationStatusColumnName))
                    return;
                activity[OperationStatusColumnName] = "";
            }
        }

        /// <summary>
        /// Parses the facade's failure string into a table keyed by activity id text, and writes
        /// "Not OK: " plus the reason onto each matching local row. The input has the form
        /// "&lt;guid A&gt;;&lt;reason A&gt;#&lt;guid B&gt;;&lt;reason B&gt;#", and an empty string
        /// yields an empty table.
        /// </summary>
        private Hashtable UpdateFailedOperations(string failedOp)
        {
            //string to contain the failed operations
            Hashtable htActivityUpdateStatus = new Hashtable();

            // string to contain the activities for which failed opeation
            // arised along with what went wrong.
            string content = failedOp;
            string[] listFailedOp;
            // Each '#'-separated item is one failure; empty items, such as after a trailing '#',
            // are skipped below.
            listFailedOp = content.Split('#');

            if (listFailedOp.Length == 0)
                return htActivityUpdateStatus;

            for (int i = 0; i < listFailedOp.Length; i++)
            {
                string item = listFailedOp[i];
                
                // The last string might be an empty string.
                if ( item != "")
                {
                    // Each item must hold a parsable Guid, then ';' and a reason, or parsing
                    // throws.
                    string[] myList = item.Split(';');
                    Guid actID = new Guid(myList[0]);
                    // Keys go through a Guid round trip, so callers look them up with
                    // Guid.ToString(). The same id listed twice makes Add throw.
                    htActivityUpdateStatus.Add( actID.ToString(), false );
                    // Ids not in the local table, or rows without the status column, are counted
                    // as failed but not marked.
                    DSWorkflow.CActivity activity = WorkflowDataSet.CActivityTable.FindByC_OID(actID);
                    
                    // This test is for testing purposes when this code is executed
                    // offline since offline you don't have access to the server
                    // data stored in the offine database.
                    if (activity != null && activity.Table.Columns.Contains(OperationStatusColumnName))
                            activity[OperationStatusColumnName] = "Not OK: " + myList[1];
                }
            }
            return htActivityUpdateStatus;
        }

        /// <summary>
        /// Only when the "SetTargetID" context flag is true, copies "VesselID" and "VesselOID" from
        /// the tool context onto the project info when present. Lookup errors are ignored and leave
        /// the row as it was.
        /// </summary>
        private void UpdateTargetInformationOnProjectInfo(DSWorkflow.CProjectInfo projectInfo)
        {
            // The flag is read from the tool context only, with false as the default.
            bool SetTargetId = BxContext.GetBoolValueFromContext("SetTargetID", ToolContext, false);
            if( SetTargetId == false)
            {
                return;
            }

            try
            {
                string vesselId = BxContext.GetStringValueFromContext("VesselID", ToolContext, null);
                if( vesselId != null )
                    projectInfo.mTargetId = vesselId;

                Guid vesselOid = BxContext.GetGuidValueFromContext("VesselOID", ToolContext, Guid.Empty);
                if( vesselOid != Guid.Empty )
                    projectInfo.mTargetOID = vesselOid;
            }
            catch
            {}
        
        }
        /// <summary>
        /// Only when "SetTargetID" is true, reads back the new process and fills its named
        /// blackboard data items from the tool context. It sends them in one UpdateDataItems call
        /// on behalf of the activity that holds the VesselID item. Any error stops the update
        /// silently.
        /// </summary>
        private void UpdateTargetInformationOnDataItems(Guid processId)
        {
            bool SetTargetId = BxContext.GetBoolValueFromContext("SetTargetID", ToolContext, false);
            if( SetTargetId == false)
            {
                return;
            }
            try
            {
                // The complete process is needed because the blackboard items of the new root are
                // not in the local dataset.
                DSWorkflow completeProcess = ClientFacade.GetProcess(processId, false);
                DSWorkflow.CActivity rootActivity = completeProcess.CActivityTable.FindByC_OID(processId);
                if (rootActivity == null)
                    throw new ArgumentNullException("Root activity", "Cannot find root-activity in created process");
                string vesselId = BxContext.GetStringValueFromContext("VesselID", ToolContext, null);
                Guid vesselOid = BxContext.GetGuidValueFromContext("VesselOID", ToolContext, Guid.Empty);

                System.Collections.ArrayList blackboardDataItems = new System.Collections.ArrayList();

                Guid rootActivityWhichProvidesVesselInfo = System.Guid.Empty;

                // If there is no VesselID item, the providing activity stays Guid.Empty and that
                // value is passed to UpdateDataItems.
                DSWorkflow.CDataItem vesselIdInstance = DataItemDSF.FindNamedBlackboardDataItem(rootActivity, "VesselID", true);
                if (vesselIdInstance != null)
                {
                    vesselIdInstance.mValue = vesselId;
                    blackboardDataItems.Add(vesselIdInstance.C_OID);
                    rootActivityWhichProvidesVesselInfo = vesselIdInstance.rActivity;
                }
                vesselIdInstance = DataItemDSF.FindNamedBlackboardDataItem(rootActivity, "VesselOID", true);
                if (vesselIdInstance != null)
                {
                    vesselIdInstance.mValue = vesselOid.ToString();
                    blackboardDataItems.Add(vesselIdInstance.C_OID);
                    // VesselID and VesselOID must come from the same activity; otherwise the
                    // exception ends this method in the catch below and no item is updated.
                    if (rootActivityWhichProvidesVesselInfo != vesselIdInstance.rActivity)
                        throw new ApplicationException("Vessel id and Vessel Oid is not produced by same activity");
                }


                // Missing context keys leave null or Guid.Empty, and those values are written into
                // any matching items as they are.
                string companyId = null;
                Guid companyOid = Guid.Empty;
                if (ToolContext.ContainsKey("CompanyID"))
                    companyId = (string)ToolContext["CompanyID"].Value;
                if (ToolContext.ContainsKey("CompanyOID"))
                    companyOid = (Guid)ToolContext["CompanyOID"].Value;

                vesselIdInstance = DataItemDSF.FindNamedBlackboardDataItem(rootActivity, "CompanyID", true);
                if (vesselIdInstance != null)
                {
                    vesselIdInstance.mValue = companyId;
                    blackboardDataItems.Add(vesselIdInstance.C_OID);
                }
                vesselIdInstance = DataItemDSF.FindNamedBlackboardDataItem(rootActivity, "CompanyOID", true);
                if (vesselIdInstance != null)
                {
                    vesselIdInstance.mValue = companyOid.ToString();
                    blackboardDataItems.Add(vesselIdInstance.C_OID);
                }

                string targetConceptName = null;
                if (ToolContext.ContainsKey("TargetConceptName"))
                    targetConceptName = (string)ToolContext["TargetConceptName"].Value;
                vesselIdInstance = DataItemDSF.FindNamedBlackboardDataItem(rootActivity, "TargetConceptName", true);
                if (vesselIdInstance != null)
                {
                    vesselIdInstance.mValue = targetConceptName;
                    blackboardDataItems.Add(vesselIdInstance.C_OID);
                }

                Guid[] dataItems = (Guid[])blackboardDataItems.ToArray(typeof(Guid));

                DSWorkflow failedOperations = null;
                // Only the collected item ids are sent, together with the complete process that
                // holds their new values.
                ClientFacade.UpdateDataItems(rootActivityWhichProvidesVesselInfo, completeProcess, dataItems, out failedOperations);
            }
            catch
            {}
        }

        #region OrgUnit Security Hack
        /// <summary>
        /// Returns the organisation unit name and alias of a responsible. Both outputs stay empty
        /// when offline or when security users are not in use.
        /// </summary>
        internal void GetOrgUnit(string responsibleId, out string ouName, out string ouAlias)
        {
            ouName = "";
            ouAlias = "";

            // Both outputs are set before this return, so callers always receive non-null strings
            // on this path.
            if (DesktopController.ConnectionType == BFConnectionType.Offline ||  !BasisCommon.UseBrixSecurityUsers)
                return;

            // When security users are in use, failing to create the security integrator is an
            // error rather than an empty result.
            if (SecurityIntegrator == null && BasisCommon.UseBrixSecurityUsers)
                throw new ApplicationException("Could not create the object with CLR type SecurityIntegratorClient");

            SecurityIntegrator.GetOrgUnitInfoForUser(responsibleId, out ouName, out ouAlias);
        }

        #endregion

        #region Templates
        /// <summary>
        /// Builds a row-filter expression on mTemplateServiceId. Templates with no service id are
        /// always included, plus those for services the user holds. Example with services S1 and
        /// S2: "mTemplateServiceId = '' OR mTemplateServiceId = 'S1' OR mTemplateServiceId = 'S2'".
        /// An empty string means no filtering and is returned when offline or when authorisation is
        /// off.
        /// </summary>
        public string TemplateFilter()
        {
            StringBuilder sb = new StringBuilder();

            if (DesktopController.ConnectionType == BFConnectionType.Offline || !BasisCommon.UseBrixSecurityAuth)
                return sb.ToString();

            string[] services = SecurityIntegrator.GetServicesForUser(DesktopController.UserInfo.UserName);

            // Starting with the empty-service term means a user with no services still sees
            // templates that need no service.
            sb.Append("mTemplateServiceId = ''");
            for (int i = 0; i < services.Length; i++)
            {
                sb.Append(" OR ");
                sb.Append("mTemplateServiceId = '");
                sb.Append(services[i]);
                sb.Append("'");
            }
            return sb.ToString();

        }
        /// <summary>
        /// Reads each file as a process template and creates it on the server, one file at a time.
        /// The facade must be a WorkflowCF, otherwise the cast throws.
        /// </summary>
        public void ImportTemplate(string[] templates)
        {
            WorkflowCF cf = (WorkflowCF)ClientFacade;

            // Import processes
            DSWorkflow ds = new DSWorkflow();
            // The same dataset is reused for each file and cleared after each create, so each call
            // carries only that file's template.
            foreach (string filename in templates)
            {
                ds.ReadXml(filename, XmlReadMode.IgnoreSchema);
                cf.CreateProcessTemplate(ds);
                // Without this Clear the next file's rows would be added to the previous ones.
                ds.Clear();
            }
        }

        /// <summary>
        /// Sends the on-hold change only when the flag or the note differs from the row, comparing
        /// the note case-sensitively. The local row is updated after the server call, so an
        /// exception leaves it unchanged.
        /// </summary>
        internal void UpdateProjectInfoOnHold(DSWorkflow.CProjectInfo projectInfo, bool onHold, string onHoldComment)
        {
            // Example: a row on hold with note "Waiting" and a call with onHold true and "waiting"
            // does call the server, because case counts in the comparison.
            if ( (projectInfo.mOnHold != onHold) || (string.Compare(projectInfo.mOnHoldNote, onHoldComment, false)!=0))
            {
                if (ClientFacade == null)
                    throw new ApplicationException("Cannot create instance of client facade");

                DSWorkflow failedOperations;
                ClientFacade.UpdateProjectInfoOnHold(projectInfo.C_OID, onHold, onHoldComment, out failedOperations);
                projectInfo.mOnHold = onHold;
                projectInfo.mOnHoldNote = onHoldComment;
            }
        }
        #endregion

    }
}
