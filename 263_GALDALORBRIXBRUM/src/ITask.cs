using System;
using System.Xml;
namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// State Enumeration.
	/// </summary>
	public enum TaskState
	{
		/// <summary>
		/// Proposed State.
		/// </summary>
		Proposed,
		/// <summary>
		/// Implemented State.
		/// </summary>
		Implemented,
		/// <summary>
		/// Concluded State.
		/// </summary>
		Concluded,
		/// <summary>
		/// Abandoned State.
		/// </summary>
		Abandoned
	}

	///<summary>
	///Base Interface for the different States of a Task.
	///</summary>
	public interface ITask : INamedObject, IRecordable
	{
		#region"Basic Properties"
		/// <summary>
		/// Reflects which state it is in.
		/// </summary>
		TaskState TaskState {get;}

		/// <summary>
		/// A parent to this task
		/// </summary>
		ITask Parent {get; set;}
		
		/// <summary>
		/// The protocol the task follows.
		/// </summary>
		Protocol Protocol {get; set;}

		/// <summary>
		/// The Item or operational unit that this Task is concerned with.
		/// </summary>
		Item Item {get; set;}

		/// <summary>
		///  List of observation this task results in ??maybe task.aggregateobservations
		/// </summary>
		BusinessObjectCollection<IRecording> RecordingDetails {get;}
		/// <summary>
		/// List of observations that triggered creating of this task??maybe!
		/// </summary>
		BusinessObjectCollection<IRecording> TriggeredByRecordings {get;}
		///<summary>
		/// The person(s) (party) and their (optional) roles responsible for this task
		///</summary>
		BusinessObjectCollection<Accountability> Accountabilities {get;}//( Was a read-only Property until 2005-01-24)

		/// <summary>
		/// Link objects between this task and its accountabilities.
		/// </summary>
		BusinessObjectCollection<Accountability.TaskReference> AccountabilityReferences { get; }
		/// <summary>
		/// Suspensions made on this task, see IImplementedTask.Suspend.
		/// </summary>
		BusinessObjectCollection<Suspension> Suspensions {get;}


		/// <summary>
		/// Tells if the task is in the proposed State.
		/// </summary>
		bool isProposed();

		/// <summary>
		/// Tells if the task is in the implemented State
		/// </summary>
		bool isImplemented();

		/// <summary>
		/// Tells if the task is in the plan State
		/// </summary>
		bool isPlan();

		/// <summary>
		/// Tells if the task is in the concluded State
		/// </summary>
		bool isConcludedTask();

		/// <summary>
		/// Tells if the task is in the abandoned state
		/// </summary>
		bool IsAbandoned();

		/// <summary>
		/// Marks the task as applicable, in the same way as a recording.
		/// </summary>
		bool IsApplicable {get; set;} //like a recording

		/// <summary>
		/// IImplementedTask if the task is in the Implemented State, otherwise null.
		/// </summary>
		IImplementedTask ImplementedTask { get; }
		
		/// <summary>
		/// IProposedTask if the task is in the Proposed State, otherwise null.
		/// </summary>
		IProposedTask ProposedTask { get; }
		
		/// <summary>
		/// IPlan if the task is in the plan State, otherwise null.
		/// </summary>
		IPlan Plan { get; } 
		
		/// <summary>
		/// IConcludedTask if the task is in the concluded State, otherwise null.
		/// </summary>
		IConcludedTask ConcludedTask { get; }

		/// <summary>
		/// IAbandonedTask if the task is in the abandoned State, otherwise null.
		/// </summary>
		IAbandonedTask AbandonedTask { get; }
		
		/// <summary>
		/// Marks whether the task takes part in man hour aggregation.
		/// </summary>
		bool IsAggregateable {get; set;}
		/// <summary>
		/// Marks the task as inconsistent.
		/// </summary>
		bool IsInconsistent {get; set;}
		#endregion // Basic Properties

		/// <summary>
		/// The Info attribute names the label shown for this member.
		/// </summary>
		[Info("Description")]
		string Description {get; set;}
		[Info("Number")]
		string Number {get; set;}
		/// <summary>
		/// Priority held as text.
		/// </summary>
		string Priority {get; set;}
		/// <summary>
		/// PmodRef
		/// </summary>
		string PmodRef {get; set;}

		/// <summary>
		/// Read-only text form of the task status.
		/// </summary>
		string Status { get; }
	    
		/// <summary>
		/// Number of child tasks.
		/// </summary>
		int NChildren { get; }

		/// <summary>
		/// Reference to the task outside this system.
		/// </summary>
		string ExternalReference {get; set;}

		/// <summary>
		/// Child tasks of this task.
		/// </summary>
		BusinessObjectCollection<ITask> Components {get; set;}

		#region "Proposed State"
		/// <summary>
		/// Promotes into the Proposed State.
		/// </summary>
		/// /// <returns>IProposedTask The proposed state.</returns>
		IProposedTask Propose();
		/// <summary>
		/// Promotes into the proposed State.
		/// </summary>
		/// <returns>IProposedTask The proposed state.</returns>
		IProposedTask Propose(DateTime proposedOn);

		#endregion // "Proposed State"
			
		#region "Implementing State"
		/// <summary>
		/// Promotes into the Implemented State.
		/// </summary>
		/// <returns>IImplementedTask The Implemented State.</returns>
		IImplementedTask Implement();
		#endregion // "Implementing State"

		#region "Concluded State"
		/// <summary>
		/// Promotes into the Concluded State.
		/// </summary>
		/// <returns>IConcludedTask The concluded State.</returns>
		IConcludedTask Conclude();
		#endregion // "Concluded State"

		#region "Abandoning State"
		/// <summary>
		/// Promotes this task into the Abandoned State.
		/// </summary>
		/// <returns>IAbandonedTask - The abandoned state.</returns>
		IAbandonedTask Abandon();
		/// <summary>
		/// Reverses Implement.
		/// </summary>
		void UndoImplementation();
		/// <summary>
		/// Reverses Conclude.
		/// </summary>
		void UndoConclusion();

		/// <summary>
		/// Promotes to implemented at the given time.
		/// </summary>
		IImplementedTask Implement(DateTime implementedOn);
		/// <summary>
		/// Concludes at the given time.
		/// </summary>
		IConcludedTask Conclude(DateTime concludedOn);
		/// <summary>
		/// The flag chooses whether component tasks are concluded too.
		/// </summary>
		IConcludedTask Conclude(DateTime concludedOn, bool concludeComponents);

		/// <summary>
		/// Adds a component task and returns it.
		/// </summary>
		ITask AddComponent(ITask task);
		/// <summary>
		/// Removes a single component task.
		/// </summary>
		void RemoveComponent(ITask task);

		/// <summary>
		///  Adds the recording to the collection of recordings which define this tasks internal make-up, 
		///  e.g surface cleaning could have a measurement of the progress as a measurement (cleaned surface: 70%)
		/// </summary>
		void AddRecordingDetail(IRecording recording);
		/// <summary>
		/// Records a recording that led to this task.
		/// </summary>
		void AddTriggeredByRecording(IRecording recording);

		/// <summary>
		/// Adds every task in the collection as a component.
		/// </summary>
		void AddComponents(Tasks components);

		/// <summary>
		/// RemoveComponents detaches the components while DeleteComponents deletes them.
		/// </summary>
		void RemoveComponents();

		void DeleteComponents();

		/// <summary>
		/// Protocols that can be used for this task's steps.
		/// </summary>
		BusinessObjectList<Protocol> AvailableProtocolsForSteps();
		/// <summary>
		/// Sets Number of task, including composite number, given an base/semi-ordinary number. 
		/// Not used on new system.
		/// </summary>
		void NumberTask(string basenumber); 

		/// <summary>
		/// Extra properties of the task held as XML.
		/// </summary>
		XmlDocument Properties
		{
			// Reads the XML properties.
			get;
			// Replaces the XML properties.
			set;
		}

		/// <summary>
		/// Helper for reading and writing the XML properties.
		/// </summary>
		XmlPropertyHelper PropertyHelper
		{
			// Reads the helper.
			get;
			// Replaces the helper.
			set;
		}
		#endregion // "Abandoning State"

		/// <summary>
		/// True when the task has accountabilities.
		/// </summary>
		bool HasAccountability {get;}
	} // Interface ITask
}
