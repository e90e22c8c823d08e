using System.Collections.Generic;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>The process list operations an application behaviour can switch off.</summary>
	public enum OperationsEnum
	{
		ReassignActivitySet,
		ReassignProcessResponsibility,
		ReassignRoleMapping,
		ChangeDueDate,
		EditComment,
		EditOnHold,
		CompleteJob,
		TerminateJob,
		DeleteJob,
		OpenWorkflow,
		ProcessDetails,
		Enclosure,
		Split,
		Merge,
		Move,
		CheckOut,
		CheckIn,
		Discard,
		ForceDiscard
	}

	/// <summary>
	/// The set of operations enabled for a selection; merging keeps an operation enabled only when
	/// both sets enable it.
	/// </summary>
	public class EnabledOperations
	{
		private readonly HashSet<OperationsEnum> _disabled = new HashSet<OperationsEnum>();

		public static EnabledOperations CreateAllEnabled()
		{
			return new EnabledOperations();
		}

		public void Disable(OperationsEnum operation)
		{
			_disabled.Add(operation);
		}

		public bool IsEnabled(OperationsEnum operation)
		{
			return !_disabled.Contains(operation);
		}

		/// <summary>
		/// An offline operation is enabled unless the operation of the same name is disabled.
		/// </summary>
		public bool IsEnabled(PMOfflineController.OperationEnum operation)
		{
			return IsEnabled((OperationsEnum)System.Enum.Parse(typeof(OperationsEnum), operation.ToString()));
		}

		public void MergeOperations(EnabledOperations other)
		{
			if (other != null)
				_disabled.UnionWith(other._disabled);
		}
	}

	/// <summary>Application specific client side behaviour of a workflow process.</summary>
	public interface IBehaviourClient
	{
		void InitialiseContext(GALDALOR.BRIX.Win.PLA.IDesktopController desktopController, DSWorkflow.CActivity activity, GALDALOR.BRIX.Basis.ContextPropertyCollection toolContext, object tag);
		/// <summary>True when the behaviour opened the job itself.</summary>
		bool OpenJob();
		bool BeforeOpenJob();
		bool BeforeCloseJob();
		bool BeforeToolActivation();
		void AfterToolDeactivation();
		bool SupportsOperation(string operation);
		void PerformOperation(string operation);
		bool BeforeReassignActivity();
		void AfterReassignActivity();
		bool BeforeDeleteProcess();
		bool BeforeRoleUpdate(DSWorkflow.CRole role, string responsibleId, string responsibleName);
		void AfterRoleUpdate(DSWorkflow.CRole role, string oldResponsibleId, string oldResponsibleName);
		EnabledOperations GetEnabledOperations(DSWorkflow.CActivity activity);
	}

	/// <summary>Application specific split, merge and enclosure date operations.</summary>
	public interface IOperations
	{
		bool SplitProcess(GALDALOR.BRIX.Win.PLA.IDesktopController desktopController, System.Guid activityOID);
		bool MergeProcesses(GALDALOR.BRIX.Win.PLA.IDesktopController desktopController, System.Guid[] processOIDs);
		bool SetEnclosureReceiveDate(GALDALOR.BRIX.Win.PLA.IDesktopController desktopController, System.Guid activityOID);
		bool MoveProcess(GALDALOR.BRIX.Win.PLA.IDesktopController desktopController, System.Guid activityOID);
	}

	/// <summary>A desktop that can run in Dynamic mode and then reports the mode it inherited.</summary>
	public interface IWorkflowDesktopController
	{
		GALDALOR.BRIX.Basis.BFConnectionType InheritedConnectionType { get; }
	}
}
