/*
 * Declares the workflow facade. It reads templates, processes, worklists, audit logs and project
 * info into DSWorkflow datasets. It creates processes and instantiates them from templates, and it
 * moves activities through execution states. It also edits activities, project info and data
 * items, and checks activities out and in for offline work. Many editing methods hand back a
 * DSWorkflow through an out parameter named changes, and often return an int as well. Operations
 * that can be refused return a bool with an out message or result string.
 */
using System;

namespace GALDALOR.BRIX.Workflow
{
    public interface IWorkflow
    {
// 
// Get Process Info Methods
//
		DSWorkflow GetAllTemplates();
        DSWorkflow GetAllProcesses();
        DSWorkflow GetProcess(Guid activityId, bool includeWorkItems);
        /// <summary>
        /// Does the same job as GetProcess but also returns an array of ServiceAccess entries
        /// through userAccess.
        /// </summary>
        DSWorkflow GetProcessWithAccess(Guid activityId, bool includeWorkItems, out ServiceAccess[] userAccess);
		DSWorkflow GetAuditLogEntries(Guid activityId, bool includeHierarchy);
        /// <summary>
        /// Returns an array of child ids, while the parent lookup below returns one Guid.
        /// </summary>
        Guid[] GetRelatedChildProcessIds(Guid activityId);
        Guid GetRelatedParentProcessId(Guid activityId);
		DSWorkflow GetRelatedProcesses(Guid activityId);
		DSWorkflow GetActivitiesByIds(Guid[] activityOIDs);
		DSWorkflow GetProjectInfo(System.Guid projectInfoId);

//
// Get Worklist Methods
//
		DSWorkflow GetAllWorklists();
        DSWorkflow GetAllWorklistsAccessibleForResponsible(string responsibleName, string responsibleId, bool includeWorkItems);
		DSWorkflow GetWorklist(System.Guid worklistId, bool includeWorkItems);
		/// <summary>
		/// Unlike the accessible-worklists call above, this takes a create flag alongside the
		/// responsible name and id.
		/// </summary>
		DSWorkflow GetWorklistForResponsible(string responsibleName, string responsibleId, bool create, bool includeWorkItems);

//
// Process Support
//
		// Create Process Methods
		Guid CopyProcessTemplate(Guid templateId);
		Guid CreateProcessTemplate(DSWorkflow ds);
        Guid ImportProcessInstance(DSWorkflow dsSource, string responsibleName, string responsibleId);

        // Instantiate Process Methods
        Guid InstantiateProcessFromTemplate(Guid templateId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow ds, Guid projectInfoId);
        Guid InstantiateSubProcessFromTemplate(Guid parentActivityId, string activityName, string activityLongName, Guid templateId, string responsibleName, string responsibleId, DateTime dueDate);
		/// <summary>
		/// Where InstantiateSubProcessFromTemplate takes only a template id, this one receives the
		/// template itself as a DSWorkflow, plus a templateActivityId.
		/// </summary>
		Guid InstantiateSubProcessFromAdHocTemplate(Guid parentActivityId, string activityName, string activityLongName, DSWorkflow dsTemplate, Guid templateActivityId, string responsibleName, string responsibleId, DateTime dueDate);
        
        // Related Process Methods
		Guid InstantiateRelatedProcessFromTemplate(Guid templateId, Guid parentProcessId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow ds, Guid projectInfoId, bool copyProjectInfoFromParent, string type);
        /// <summary>
        /// Links two existing processes with the same type string that related instantiation takes.
        /// </summary>
        int  CreateRelatedProcessRelationship ( Guid parentProcessId, Guid childProcessId, string type );

		// Execution State Management Methods
		int  Start(Guid activityId, out DSWorkflow changes);
		int  Complete(Guid activityId, out DSWorkflow changes);
		int  Unstart(Guid activityId, out DSWorkflow changes);
		int  Suspend(Guid activityId, out DSWorkflow changes);
		int  Resume(Guid activityId, out DSWorkflow changes);
		int  Terminate(Guid activityId, out DSWorkflow changes);
		/// <summary>
		/// The three flags select, by their names, which existing states in the hierarchy are
		/// included: not started, completed and terminated.
		/// </summary>
		bool StartHierarchy(Guid activityOID, bool startNotStarted, bool startCompleted, bool startTerminated, out string errorMsg);
        /// <summary>
        /// There are two hierarchy-completion variants: this one is keyed by activityOID, and
        /// CompleteHierarchy by parentActivityId.
        /// </summary>
        bool CompleteHierarchy2(Guid activityOID, out string errorMsg);
		bool CompleteHierarchy(Guid parentActivityId, out string message);
		/// <summary>
		/// Receives a dataset together with the ids of the data items in it to apply, rather than
		/// applying every item.
		/// </summary>
		int  UpdateDataItems(Guid activityId, DSWorkflow ds, Guid[] dataItemIds, out DSWorkflow changes);

        // Dependencies
		bool NotifySuccessor(Guid predecessorId, Guid successorId);


        // Activities and Process Management Methods
        int UpdateActivity(Guid activityOid, string name, string longName, string comment, String status, out DSWorkflow changes);
        /// <summary>
        /// Takes the same fields as UpdateActivity, plus icon, clrType and config.
        /// </summary>
        int UpdateActivity2 (Guid activityOid, string name, string longName, string comment, String status, string icon, string clrType, string config, out DSWorkflow changes);
		/// <summary>
		/// Takes the activity and an int delta, and reports success as a bool along with changes.
		/// </summary>
		bool MoveActivity(Guid activityOID, int delta, out DSWorkflow changes);
        /// <summary>
        /// Replaces the project info fields in one call, and each value is passed explicitly.
        /// </summary>
        int UpdateProjectInfo(Guid projectInfoId, string id, string name, string targetName, string targetId, Guid targetOID, Guid externalOID, string orderId, string customerName, string customerId, string location,
            string description, string status, string icon, string offlineIcon, out DSWorkflow changes);
        /// <summary>
        /// Each date has its own setter below, and the four match the created, start, completion
        /// and verification search keys in ActivitySearchCriteria.
        /// </summary>
        void UpdateProjectInfoCreatedDate(Guid projectInfoId, DateTime date, out DSWorkflow changes);
        void UpdateProjectInfoStartDate(Guid projectInfoId, DateTime date, out DSWorkflow changes);
        void UpdateProjectInfoCompletionDate(Guid projectInfoId, DateTime date, out DSWorkflow changes);
        void UpdateProjectInfoVerificationDate(Guid projectInfoId, DateTime date, out DSWorkflow changes);
        void UpdateProjectInfoOnHold(Guid projectInfoId, bool onHold, string onHoldNote, out DSWorkflow changes);

		void UpdateTemplateAdministrationInfo(Guid activityId, string category, string version, bool isActive);
		int  UpdateWorkItemComment(DSWorkflow ds, Guid workItemId, out DSWorkflow changes);
        /// <summary>
        /// Acts on several activities at once and returns a bool plus a result string, as
        /// ChangeDueDate below does.
        /// </summary>
        bool ReassignActivities(Guid[] activityIds, string responsibleName, string responsibleId, string comment, out string result);
		/// <summary>
		/// The updateReassignedAvctivities flag is passed as spelled, together with a comment.
		/// </summary>
		void AssignResponsibleToRole(Guid rootProcessId, string roleName, string responsibleName, string responsibleId, bool updateReassignedAvctivities, string comment);
        bool ChangeDueDate( Guid[] activityIds, DateTime dueDate, string comment, out string result );
		int  AddActivity(DSWorkflow ds, Guid activityId, out DSWorkflow changes);
        int  DeleteActivity(Guid activityId, out DSWorkflow changes);
		
         // Activity Tool Methods
        Guid AddDataItem(Guid activityOID, string name, string description, UsageTypeEnum usageType, bool visibleToChildren, bool requiredIn, bool requiredOut, object dataItemvalue, string displayValue, Guid rProducing, out DSWorkflow changes);
		void DeleteDataItem(Guid activityOID, Guid dataItemOID, out DSWorkflow changes);

		// Offline Support
		DSWorkflow CheckOutActivities(Guid rootActivityOID, Guid[] activityOIDs, bool useOfflineId, Guid offlineId);
		/// <summary>
		/// Check-in and ordinary discard take the offline cache dataset, whereas the forced discard
		/// below needs only the offline id.
		/// </summary>
		DSWorkflow CheckInActivities(Guid rootActivityOID, DSWorkflow offlineCache);
		DSWorkflow DiscardCheckedOutActivities(Guid rootActivityOID, DSWorkflow offlineCache);
		DSWorkflow DiscardCheckedOutActivitiesForced(Guid rootActivityOID, Guid offlineId);

        /// <summary>
        /// Returns a bool with an out message, where the data-access DeleteProcess returns nothing.
        /// </summary>
        bool DeleteProcess (Guid rootActivityId, out string message);

		// Data Migration
		bool MigrateJobData(Guid activityOID, out string message);

    }
}
