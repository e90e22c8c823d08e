namespace GALDALOR.BRIX.Workflow
{
	/// <summary>How a process list is run with respect to offline work.</summary>
	public enum OfflineModeEnum
	{
		Unknown,
		Inherit,
		ForceOnline,
		ForceOffline,
		ReadWrite
	}

	/// <summary>Which activity list a workflow tool shows.</summary>
	public enum WorkflowModeEnum
	{
		None,
		Worklist,
		UnitWorklist,
		OfflineWorklist,
		Jobs,
		UnitJobs,
		TargetJobs,
		CustomerJobs,
		OfflineJobs,
		SentJobs,
		TemplateJobs
	}

	/// <summary>How a date column is shown in a list view.</summary>
	public enum DateFormatEnum
	{
		LocalTime,
		UniversalTime,
		LongDateString,
		LongTimeString,
		ShortDateString,
		ShortTimeString
	}

	/// <summary>Sort direction of a list view column.</summary>
	public enum SortingEnum
	{
		Ascending,
		Descending
	}

	/// <summary>Which roles the role mapping offers.</summary>
	public enum RoleMappingOptionEnum
	{
		None,
		ShowAllRoles,
		ShowCurrentUserRoles,
		ReassignCurrentUserRoles
	}

	/// <summary>Which tool the Reassign Activities command opens.</summary>
	public enum ReassignActivitiesOptionEnum
	{
		UseReassignActivitiesTool,
		UseSendJobsTool
	}
}
