using System;
using System.Collections.Generic;
using System.Xml;

namespace GALDALOR.BRIX.BRUM
{
    /**************************************

      Task is an abstract class. Its main purpouse is to allow
      subclasses to refer to an object which may be in innumerable
      different states or having many roles.

      All subclassed tasks a tasntially functional compound objects implementing a 
      basic set of methods directly refering to its attributes and indirectly through 
      the TaskCore component. The class uses the Basic object mechanisms provided by its
      parent classes.

     **************************************/
    public abstract class Task : BusinessObject, INamedObject
    { 
        // Abstact method implemented in the two subclasses TaskRole and TaskCore
        public abstract bool isConcludedTask();
        public abstract bool isImplemented();
        public abstract bool isPlan();
        public abstract bool isProposed();
        public abstract bool IsAbandoned();

        /// <summary>
        /// Gets or sets a reference to the role of certain tasks.
        /// </summary>
        public abstract IImplementedTask ImplementedTask
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a reference to the ConcludedTask of certain tasks.
        /// </summary>
        public abstract IConcludedTask ConcludedTask
        {
            get;
        }

        public abstract IPlan Plan
        {
            get;
        }

        public abstract IProposedTask ProposedTask
        {
            get;
        }

        public abstract IAbandonedTask AbandonedTask
        {
            get;
        }

        public abstract ITask Parent
        {
            get;
            set;
        }

        public abstract Item Item
        {
            get;
            set;
        }

        public abstract BusinessObjectCollection<IRecording> RecordingDetails
        { 
            get;
        }

        public abstract BusinessObjectCollection<IRecording> TriggeredByRecordings
        { 
            get;
        }

        public abstract BusinessObjectCollection<Accountability> Accountabilities
        {
            get; 
        }

        public abstract BusinessObjectCollection<Accountability.TaskReference> AccountabilityReferences
        {
            get;
        }
        #region Suspension Abstract Methods


        /// <summary>
        /// Get a list of supension. This list is kept older
        /// by startdate where the oldest suspension is first
        /// in the list.
        /// </summary>
        /// <value>List of <paramref name="GALDALOR.BRIX.BRUM.Suspension"/> ordered by startdate</value>
        public abstract BusinessObjectCollection<Suspension> Suspensions
        {
            get; 
        }
        #endregion	
    	

        /// <summary>
        /// Gets or sets the protocol which is used for the implementation of the task
        /// and the entering of attributes and such.
        /// </summary>
        public abstract Protocol Protocol
        {
            get;
            set;
        }

        public abstract string Name
        {
            get;
            set;
        }

        public abstract string Description
        {
            get;
            set;
        }

        public abstract string Number
        {
            get;
            set;
        }

        public abstract string PmodRef
        {
            get;
            set;
        }

        public abstract string Status
        {
            get;
        }
        public abstract XmlDocument Properties
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the XmlPropertyHelper for this collection of XmlNodes.
        /// This defines how the properties in Properties is parsed and represented.
        /// </summary>
        public abstract XmlPropertyHelper PropertyHelper
        {
            get;
            set;
        }


        public abstract TaskRole Role(TaskRoleSpec spec);
        public abstract void AddRole(TaskRoleSpec spec);
        public abstract void RemoveRole(TaskRoleSpec spec);
        public abstract bool HasRole(TaskRoleSpec spec);

        public abstract IProposedTask Propose();
        public abstract IProposedTask Propose(DateTime proposedOn);
        public abstract IImplementedTask Implement();
        public abstract IConcludedTask Conclude();
        public abstract void UndoImplementation();
        public abstract void UndoConclusion();
        /// <summary>
        /// Abandon the Task, so it's state equals Abandoned.
        /// The task must be in ProposedTask state.
        /// </summary>
        /// <returns></returns>
        public abstract IAbandonedTask Abandon();
        public abstract IImplementedTask Implement(DateTime implementedOn);
        public abstract IConcludedTask Conclude(DateTime concludedOn);
        public abstract IConcludedTask Conclude(DateTime concludedOn, bool concludeComponents);

        public abstract void AddComponents(Tasks components);
        public abstract void RemoveComponents();
        public abstract void DeleteComponents();

        public TaskState TaskState
        {
            get {
                // Order matters: abandoned wins over concluded, and concluded over implemented,
                // since a task can hold several roles at once; Plan alone gives no state and
                // throws.
                if ( IsAbandoned())
                    return GALDALOR.BRIX.BRUM.TaskState.Abandoned;
                else if (isConcludedTask())
                    return GALDALOR.BRIX.BRUM.TaskState.Concluded;
                else if (isImplemented())
                    return GALDALOR.BRIX.BRUM.TaskState.Implemented;
                else if (isProposed())
                    return GALDALOR.BRIX.BRUM.TaskState.Proposed;
                else
                    throw new ApplicationException("Unknown state");
            }
        }

        internal Task(Guid oid, IUnitOfWork unitOfWork): base(oid, unitOfWork) {
        }

        public Task (IUnitOfWork unitOfWork): base(unitOfWork) {
        }

        public override string ToString() 
        {
            return Name + "\n" + Description;
        }



        #region Equals and GethashCode

        /// <summary>
        /// Two tasks are equal when they resolve to the same TaskCore, so different role objects of
        /// one task compare equal.
        /// </summary>
        public static bool operator == (Task x, Task y) {
			if( Object.ReferenceEquals( x, y ) ) // Works also for Nulls
				return true;

			// Both null was handled by the reference check above, so a null here on either side
			// means unequal.
			if( Object.ReferenceEquals( y, null ) )
				return false;

			if( Object.ReferenceEquals( x, null ) )
				return false;

			// An object that is neither a TaskCore nor a TaskRole, or a role without a core, is
			// never equal to anything, not even itself unless it is the same reference.
			TaskCore yCORE = null;
			if(y is TaskCore)
				yCORE = y as TaskCore;
			else if (y is TaskRole)
				yCORE = (y as TaskRole).Core;

			if( Object.ReferenceEquals( yCORE, null ) )
				return false;

			TaskCore xCORE = null;
			if(x is TaskCore)
				xCORE = x as TaskCore;
			else if (x is TaskRole)
				xCORE = (x as TaskRole).Core;

			if( Object.ReferenceEquals( xCORE, null ) )
				return false;

			return Object.ReferenceEquals( xCORE, yCORE );		
		}

        public static bool operator != (Task x, Task y) {
            return !(x == y); 
        }
		
		public override bool Equals (object obj) {
			return obj is Task ? this == (Task) obj : false;
		}
		
		/// <summary>
		/// A role hashes as its core so equal tasks share a hash code, as the == operator requires.
		/// </summary>
		public override int GetHashCode() {
            if( this is TaskRole && (this as TaskRole).Core != null )
               return (this as TaskRole).Core.GetHashCode();
            else
                return base.GetHashCode();
	    }
		#endregion Equals and GethashCode
    }
}
