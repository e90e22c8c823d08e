/*
 * Declares the data-access layer for workflow data. Its methods read activities, processes,
 * hierarchies, worklists, audit log entries and related-process links into DSWorkflow datasets.
 * Other methods write a changed DSWorkflow back through CommitChanges or CommitImport, or delete a
 * whole process by its root activity. The same DSWorkflow type carries data in both directions, so
 * rows a caller reads can be edited and passed back for commit.
 */
using System;

using GALDALOR.BRIX.Workflow;



namespace GALDALOR.BRIX.Workflow.DA
{
	public interface IWorkflowDF
	{
        //
        // committing changes back to db
        void CommitChanges(DSWorkflow ds);
		void CommitImport(DSWorkflow ds);

        //
        // search functionality
		DSWorkflow GetAllRootActivities(bool isTemplate);
		/// <summary>
		/// The criteria arrive as one string, and andCondition and isTemplate are passed separately
		/// from it.
		/// </summary>
		DSWorkflow GetActivities(string searchCriteria, bool andCondition, bool isTemplate);

        //
        // retrieving ada objects
		DSWorkflow GetActivitiesByIds(Guid[] activityOIDs);

        //
        // hierarchy visualisation traversal
		DSWorkflow GetActivityHierarchy(Guid activityId, bool includeWorkItems, String defaultResponsibleId);
		/// <summary>
		/// Takes the same arguments as GetActivityHierarchy, including a defaultResponsibleId
		/// string.
		/// </summary>
		DSWorkflow GetProcess(Guid activityId, bool includeWorkItems, String defaultResponsibleId);

        //
        // audit log functionality
        DSWorkflow GetAuditLogEntries(Guid activityId, bool includeHierarchy);

        //
        // related processes
        Guid[] GetRelatedChildProcessIds(Guid activityId);
        /// <summary>
        /// Returns a single Guid, whereas the child lookup above returns an array, so an activity
        /// is treated as having at most one related parent.
        /// </summary>
        Guid GetRelatedParentProcessId(Guid activityId);

        DSWorkflow GetWorkListsForProcess(Guid activityId, String defaultResponsibleId);
		DSWorkflow GetActivity(Guid activityId, bool getRelatedConcepts);
		DSWorkflow GetProjectInfo(System.Guid projectInfoId);

        //
        // worklist functionality
		DSWorkflow GetAllWorklists();
        DSWorkflow GetWorklist(Guid worklistId, bool includeWorkItems);
        /// <summary>
        /// Finds a worklist by responsible id alone, whereas GetWorklists below takes both a name
        /// and an id.
        /// </summary>
        DSWorkflow GetWorklistForResponsible(String responsibleId, bool includeWorkItems);
        DSWorkflow GetWorklists(String responsibleName, String responsibleId);

        //
        // used for determining work item activity in offline mode
		DSWorkflow GetWorkItemForActivity(Guid activityId);

        //
        // deletion functionality
        void DeleteProcess ( Guid rootActivityId );
        
	}
}
