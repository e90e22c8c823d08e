using System;
using System.Diagnostics;
using System.Linq;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Workflow;


namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Defines the Transition Type of an Activity flow; that is,
	/// its transition from its own parent to other Child Activities.
	/// </summary>
	public enum TransitionTypeEnum
	{
        Unknown = 0,
		And,
		Or
	}

	/// <summary>
	/// Defines an Activity's Trigger Rule - that is,
	/// how an Activity computes the dependency of its child activities.
	/// </summary>
	public enum TriggerRuleEnum
	{
        Unknown = 0,
		Default,
		FirstExecutable,
		ComputeSomeHow
	}


	/// <summary>
	/// Defines the different types of Data Item Usage
	/// </summary>
	public enum UsageTypeEnum
	{
        Unknown = 0,
		Internal,
        External,
		In,
		Out,
		InOut
	}

	/// <summary>
	/// Defines the different types of Execution State of an object
	/// </summary>
	public enum ExecutionStateEnum
	{
        /// <summary>
        /// Values are single bits (1, 2, 4 to 32), so states can be combined as masks, e.g.
        /// Started|Suspended = 6.
        /// </summary>
        Unknown     =  0,
		NotStarted  =  1,
		Started     =  2,
		Suspended   =  4,
		Terminated  =  8,
		Completed   = 16,
        CheckedOut  = 32,
		Cancelled   = 64
	}

    /// <summary>
    /// Defines the currently supported resource type.  Note - modification of the order or value of
    /// the existing resource tool types could result in serious problems with the Process Manager UI!  
    /// Add new entries at the bottom of the list.
    /// </summary>
    public enum ResourceToolTypeEnum
    {
        /// <summary>
        /// The Process Manager UI relies on these positions; add new members only at the end.
        /// </summary>
        Unknown = 0,
        EmbeddedControl,
        ModelessControl,
        ModelessForm,
        ModalForm,
        ModalControl,
        ShellInvoke
    }


	/// <summary>
	/// Defines Execution Errors when trying to execute
	/// Note: must match the Execution Error Types in the database !!
	/// </summary>
	public enum ExecutionErrorTypeEnum
	{
		/// <summary>
		/// Positions must match the execution error types in the database, so new errors go at the
		/// end only.
		/// </summary>
		Unspecified,
		CannotExecuteTemplate,		
		InvalidState,		
		InvalidResponsible,
		InsufficientPermissions,
		CannotReExecute,			// anymore
		OrderDependencyNotSatisfied,
		DataBindingNotSatisfied,
		CannotStartParent,
		ChildrenDependenciesNotSatisfied,
		CannotAutoExecuteInteractiveActivity,
		PreConditionFailed,
		PostConditionFailed,
		CannotResolveResponsible,
		CannotRestartChild,
		CannotTerminateChild,
		CannotSuspendChild,
		CannotResumeChild,
	}

	/// <summary>
	/// Note: Must match the definition in the database!!!
	/// </summary>
	public enum DependencyTypeEnum
	{
        /// <summary>
        /// Positions are stored in the database; do not reorder.
        /// </summary>
        Unknown =  0,
		None,					// No dependency;  no constraints
		StartToStart,			// successor cannot Start until null or predecessor has Started 
		StartToFinish,			// successor cannot Start until null or predecessor has Completed		v. Rare
		FinishToStart,			// successor cannot Complete until null or predecessor has Started		v. Rare
		FinishToFinish			// successor cannot Complete until null or predecessor has Completed	v. Rare
	}

	/// <summary>
	/// Search criteria for Workflow'Element' Activity / Flow
	/// </summary>
	public static class ActivitySearchCriteria
	{
		/// <summary>
		/// Keys for search criteria strings; the CProjectInfo.* and CActivity.* ones name dataset
		/// table columns.
		/// </summary>
		public const string RootsOnly				  = "RootsOnly";
        public const string ActiveTemplatesOnly       = "ActiveTemplatesOnly";
        public const string ActivityHasWorkItem       = "ActivityHasWorkItem";
        public const string ProjectInfoId             = "CProjectInfo.mId";
		public const string ProjectInfoName           = "CProjectInfo.mName";
		public const string ProjectInfoTargetName     = "CProjectInfo.mTargetName";
		public const string ProjectInfoTargetId       = "CProjectInfo.mTargetId";
        public const string ProjectInfoTargetOID      = "CProjectInfo.mTargetOID";
        public const string ProjectInfoExternalOID    = "CProjectInfo.mExternalOID";
		public const string ProjectInfoOrderId        = "CProjectInfo.mOrderId";
		public const string ProjectInfoCustomerName   = "CProjectInfo.mCustomerName";
		public const string ProjectInfoCustomerId     = "CProjectInfo.mCustomerId";
		public const string ProjectInfoLocation       = "CProjectInfo.mLocation";
		public const string ProjectInfoTemplateName   = "CProjectInfo.mTemplateName";
		public const string ProjectInfoTemplateCategory  = "CProjectInfo.mTemplateCategory";
		public const string ProjectInfoTemplateVersion= "CProjectInfo.mTemplateVersion";
		/// <summary>
		/// From and To pairs bound a date range on that field.
		/// </summary>
		public const string ProjectInfoCreatedDateFrom      = "CProjectInfo.mCreatedDateFrom";
		public const string ProjectInfoStartDateFrom      = "CProjectInfo.mStartDateFrom";
        public const string ProjectInfoCompletionDateFrom = "CProjectInfo.mCompletionDateFrom";
        public const string ProjectInfoVerificationDateFrom = "CProjectInfo.mVerificationDateFrom";
		public const string ProjectInfoCreatedDateTo        = "CProjectInfo.mCreatedDateTo";
		public const string ProjectInfoStartDateTo        = "CProjectInfo.mStartDateTo";
        public const string ProjectInfoCompletionDateTo   = "CProjectInfo.mCompletionDateTo";
        public const string ProjectInfoVerificationDateTo = "CProjectInfo.mVerificationDateTo";
		public const string ProjectInfoSentFromId     = "CProjectInfo.mSentFromId";
		public const string ActivityName              = "CActivity.mName";
		public const string ActivityResponsibleName   = "CActivity.mResponsibleName";
		public const string ActivityResponsibleId     = "CActivity.mResponsibleId";
        public const string ActivityResponsibleUnitName = "CActivity.mResponsibleUnitName";
        public const string ActivityResponsibleUnitId = "CActivity.mResponsibleUnitId";
		public const string ActivityExecutionState    = "CActivity.mExecutionState";
		public const string ActivityDueDate           = "CActivity.mDueDate";
		public const string ActivityCompletedTime     = "CActivity.mLastCompletedTime";
		public const string ActivityOID               = "CActivity.C_OID";
	}

	/// <summary>
	/// Search Types exposed
	/// </summary>
	public static class SearchType
	{
		public const string DisplayActiveJobs    = "ActiveJobs";
		public const string DisplayWorkitems     = "DisplayWorkitems";
		public const string DisplayTemplates     = "DisplayTemplates";
		public const string GeneralSearch        = "GeneralSearch";
		public const string AdvancedSearch       = "AdvancedSearch";
		public const string SpecificFieldSearch  = "SpecificFieldSearch";
	}

    #region Audit Log

    /// <summary>
    /// Enum used to represent the possible options for filtering the audit log entries logged
    /// </summary>
    public enum AuditLogFilter
    {
        /// <summary>
        /// Values are read from the audit-log filter settings named by AuditLogFilterKeys.
        /// </summary>
        Unknown = 0,
        LogForNone,
        LogForAll,
        LogForCanHaveWorkItem,  // work area - tasks & jobs
        LogForRoot
    }

    public static class AuditLogFilterKeys
    {
        public const string EnabledKey = "AuditLogEnabled";
        public const string CreateFilterKey = "AuditLogCreateFilter";
        public const string TransitionFilterKey = "AuditLogTransitionFilter";
        public const string ReassignFilterKey = "AuditLogReassignFilter";
        public const string DueDateFilterKey = "AuditLogDueDateFilter";
    }


    public static class AuditLogEntry
    {
        /// <summary>
        /// These strings are recorded as the audit log transition text, so renaming them splits the
        /// history.
        /// </summary>
        public const string CreateTransition = "Create";
        public const string StartTransition = "Start";
        public const string CompleteTransition = "Complete";
        public const string TerminateTransition = "Terminate";
        public const string UnstartTransition = "Unstart";
        public const string SuspendTransition = "Suspend";
        public const string ResumeTransition = "Resume";

        public const string AssignRoleResponsible = "Assign role responsible";

        public const string Reassign = "Reassign";
        public const string DueDate = "Change due-date";

        public const string CreateRelatedChildProcess = "Create related process";

        public const string OnHoldSet = "On Hold set";
        public const string OnHoldClear = "On Hold cleared";
    }

    #endregion Audit Log
}
