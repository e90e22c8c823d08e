using System;

namespace GALDALOR.BRIX.Workflow
{
    /// <summary>
    /// Process Manager Context Constants (Resource Tool).
    /// </summary>
    public static class WorkflowToolContextConstants
    {
        // These are the constant names used by the Process Manager - so that its Resource Tools can 
        // extract important context information.

        public const string ContextType = "WFContextType";              // Defines the type of context (one of the below) - e.g. "WFToolContext"
        /// <summary>
        /// Project id is carried as a varchar value.
        /// </summary>
        public const string ProjectId = "WFProjectId";					// Project  ID  (varchar)
        public const string ProjectName = "WFProjectName";				// Project Name (varchar) - e.g. "Refinery Terminal Upgrade"
        public const string ProjectDescription = "WFProjectDescription";// Project Description (varchar) - e.g. "Some detailed information describing the project"
        public const string ProjectInfoNameTextKey = "ProjectInfoNameText";
        public const string ProjectInfoNameListKey = "ProjectInfoNameList";
        public const string DueDateFormat = "DueDateFormat";
        public const string ActivityCommentNameKey = "ActivityCommentName";
        public const string ProjectInfoTargetTextKey = "ProjectInfoTargetText";
        public const string CompletedStateTextKey = "CompletedStateText";
        /// <summary>
        /// Some keys have no WF prefix, so check the exact string before matching on a prefix.
        /// </summary>
        public const string ProjectInfoOID = "WFProjectInfoOID";
        public const string ProjectExternalOID = "WFExternalOID";
        public const string ResponsibleId = "WFResponsibleId";
        public const string CustomerId = "CustomerID";
        public const string TemplateName = "TemplateName";
        public const string TargetId = "TargetID";
		public const string ActivityOID = "WFActivityOID";				// Activity OID (Guid) - e.g. "A4A16B5B-8372-4289-8496-26864EC74793"
		public const string WorklistOID = "WFWorklistOID";				// Worklist OID (Guid) - e.g. "35201F72-1431-4166-AD34-B9BCE59FBF20"
		public const string ActivityName = "WFActivityName";			// Activity Name (varchar) - e.g. "Request to Purchase"
        public const string SearchCriteria = "SearchCriteria";
        public const string SearchCriteriaLongText = "SearchCriteriaLongText";
        public const string ResponsibleSearcherCLRTypeKey = "WFResponsibleSearcherCLRType";
        public const string ResponsibleUnitSearcherCLRTypeKey = "WFResponsibleUnitSearcherCLRType";
        public const string CustomerSearcherCLRTypeKey = "WFCustomerSearcherCLRType";
        /// <summary>
        /// Names the setting that lets a search run with empty criteria.
        /// </summary>
        public const string WFAllowSearchOnEmptyCriteriaKey = "WFAllowSearchOnEmptyCriteria";

        /// <summary>
        /// Marker keys for offline mode and for the predecessor and successor of a dependency.
        /// </summary>
        public const string OfflineModeKey = "OfflineMode";
        public const string PredecessorKey = "Predecessor";
        public const string SuccessorKey = "Successor";
    }
}
