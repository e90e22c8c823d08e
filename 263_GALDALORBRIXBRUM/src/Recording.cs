/*
 * Abstract base for recordings made of a core object with optional roles such as presence,
 * absence, measurement, simple, associated and rejected recording. Role checks and typed role
 * properties all funnel into the abstract HasRole, Role and AddRole, so subclasses decide how
 * roles are stored; role getters call Load before reading. Equality and hashing look through roles
 * to the core, so a core and the roles wrapped around it count as one recording. The abstract
 * members describe shared recording data and its invalidation, rejection and assessment
 * operations.
 */
using System;
using System.Xml;

namespace GALDALOR.BRIX.BRUM
{
	public abstract class Recording : BusinessObject, IRecording
	{
		/// <summary>
		/// Handler signature for change notices carrying the recording and a flag for whether it
		/// was added.
		/// </summary>
		public delegate void NotifyChangedEventHandler(IRecording changedRecording, bool isrecordingadded);

		internal Recording(Guid oid, IUnitOfWork unitOfWork): base(oid, unitOfWork) {}
		public Recording(IUnitOfWork unitOfWork): base(unitOfWork) {}

		// Role inspection:<----------------------------------------------------------------

		public bool IsPresence()
		{
			return HasRole(RecordingRoleSpec.Presence);
		}

		public bool IsAbsence()
		{
			return HasRole(RecordingRoleSpec.Absence);
		}

		public bool IsMeasurement()
		{
			return HasRole(RecordingRoleSpec.Measurement);
		}

		public bool IsSimpleRecording()
		{
			return HasRole(RecordingRoleSpec.SimpleRecording);
		}

		public bool IsQualitativeRecording()
		{
			return IsPresence() || IsAbsence();
		}

		public bool IsAssociatedRecording()
		{
			return HasRole(RecordingRoleSpec.AssociatedRecording);
		}

		public bool IsRejected()
		{
			return HasRole(RecordingRoleSpec.RejectedRecording);
		}


		//:---------------------------------------------------------------------->

		// Recording roles:<--------------------------------------------------------------

		public IPresence Presence
		{
			get
			{
				Load();
				// A direct cast, so a role object that is not an IPresence throws; the other role
				// getters do the same except RejectedRecording, which uses as and yields null
				// instead.
				return (IPresence)Role(RecordingRoleSpec.Presence);
			}
			set
			{
				// The assigned value is never read: setting this property, even to null, only adds
				// the presence role and marks the recording dirty.
				AddRole(RecordingRoleSpec.Presence);
				markDirty();
			}
		}

		public IAbsence Absence
		{
			get
			{
				Load();
				return (IAbsence)Role(RecordingRoleSpec.Absence);
			}
			set
			{
				AddRole(RecordingRoleSpec.Absence);
				markDirty();
			}
		}

		public IMeasurement Measurement
		{
			get
			{
				Load();
				return (IMeasurement)Role(RecordingRoleSpec.Measurement);
			}
			set
			{
				AddRole(RecordingRoleSpec.Measurement);
				markDirty();
			}
		}

		public ISimpleRecording SimpleRecording
		{
			get
			{
				Load();
				return (ISimpleRecording)Role(RecordingRoleSpec.SimpleRecording);
			}
			set
			{
				AddRole(RecordingRoleSpec.SimpleRecording);
				markDirty();
			}
		}

		public IAssociatedRecording AssociatedRecording
		{
			get
			{
				Load();
				return (IAssociatedRecording)Role(RecordingRoleSpec.AssociatedRecording);
			}
			set
			{
				// Unlike the presence, absence, measurement and simple recording setters, this one
				// loads before adding the role.
				Load();
				AddRole(RecordingRoleSpec.AssociatedRecording);
				markDirty();
			}
		}

		public IQualitativeRecording QualitativeRecording
		{
			get
			{
				// Presence is checked first, so a recording with both roles returns its presence;
				// with neither it returns null.
				if(IsPresence()) return Presence;
				if(IsAbsence()) return Absence;
				return null;
			}
		} 

		public IRejected RejectedRecording
		{
			get 
			{
				Load();
				IRejected recording = Role(RecordingRoleSpec.RejectedRecording) as IRejected;
				return recording;
			}
			set 
			{ 
				Load();
				AddRole(RecordingRoleSpec.RejectedRecording); 
				markDirty();
			}
		}


		//:---------------------------------------------------------------------->


		// Distinguish
		public static bool operator == (Recording x, Recording y)
		{
			// Optimalization
			if(object.ReferenceEquals(x, y)) return true;

			// Equal is also if both are null
			if(object.ReferenceEquals(y, null)) return false;

			// Each side is reduced to its core: a RecordingCore is its own core and a
			// RecordingRole gives its Core; any other Recording has no core and equals only
			// itself, through the reference check above.
			if(object.ReferenceEquals(x, null)) return false;

			RecordingCore y_core = null;
			if(y is RecordingCore) y_core = (RecordingCore)y;
			else if (y is RecordingRole) y_core = (y as RecordingRole).Core;

			if(object.ReferenceEquals(y_core, null)) return false;

			RecordingCore x_core = null;
			if(x is RecordingCore) x_core = (RecordingCore)x;
			else if (x is RecordingRole) x_core = (x as RecordingRole).Core;

			if(object.ReferenceEquals(x_core, null)) return false;

			// Example: two distinct role objects wrapping the same core c both reduce to c and are
			// equal; roles on different cores are not.
			return object.ReferenceEquals(x_core, y_core);
		}

		// Distinguish
		public static bool operator != (Recording x, Recording y)
		{
			return !(x == y);
		}

		/// <summary>
		/// Distinguish Recordings based on their core only
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals( object obj )
		{
			// Anything that is not a Recording, including null, is unequal.
			if(obj is Recording) 
				return (this == (Recording)obj);

			return false;
		}

		/// <summary>
		/// Distinguish Recordings based on their core only
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// A role hashes as its core, matching the core-based ==; a role without a core falls
			// back to the base hash.
			if(this is RecordingRole && ((this as RecordingRole).Core != null))
				return (this as RecordingRole).Core.GetHashCode();
			else return base.GetHashCode();
		}

		// Standard attribues (simple recordings and qualitative recordings):

		public abstract bool NonConformity {get;set;}
		public abstract bool IsPrimary {get;set;}

		// Common properties

		public abstract string Name {get;set;}
		public abstract string Number {get;set;}
		public abstract string Description {get;set;}
		public abstract string PmodRef {get;set;}
		public abstract Party RecordedBy {get;set;}
		public abstract string LocationName1 {get;set;}
		public abstract string LocationName2 {get;set;}
		public abstract Geometry Location	{get;set;}
		public abstract Item Item {get;set;}
		public abstract IRecordable Target {get;set;}
		public abstract BusinessObjectCollection<Item> Items {get;set;}
		public abstract BusinessObjectCollection<Accountability> Accountabilities {get;set;}
		public abstract string ImagePath {get;set;}
		public abstract ITask Task {get;set;}
		public abstract ITask FollowUpTask {get;set;}
		public abstract RecordingProtocol RecordingProtocol {get;set;}
		public abstract DateTime	RecordedOn {get;set;}
		public abstract DateTime	ValidUntil {get;set;}
		public abstract IRecording Replacement {get;set;}
		public abstract IRecording Replaced {get;set;}
		public abstract IRecording Rejected {get;set;}
		public abstract BusinessObjectCollection<IRecording> Assessments {get;}

		/// <summary>
		/// Custom properties for recording
		/// </summary>
		public abstract XmlDocument Properties {get; set;}

		public abstract void Invalidate(DateTime validityEndedOn);
		public abstract void Invalidate(IRecording replacement, DateTime validityEndedOn);
		public abstract void Revalidate();
		public abstract void Reject(DateTime rejectedOn);
		public abstract void Reject(IRecording rejection, DateTime rejectedOn);
		public abstract void UndoReject();

		public abstract IRecording AddAssessment(IRecording anAssessment);
		public abstract IRecording AddAssessment(IRecording anAssessment, bool aggregateSeverity);
		public abstract void RemoveAssessment(IAssociatedRecording anAssessment);

		public abstract ITask AddFollowUpTask(ITask aTask);


		// Role base level:<--------------------------------------------------------------

		public abstract void			AddRole(RecordingRoleSpec spec);
		/// <summary>
		/// Every Is check above goes through HasRole and every typed role getter through Role, so
		/// these four members define how roles are kept.
		/// </summary>
		public abstract bool			HasRole(RecordingRoleSpec spec);
		public abstract void			RemoveRole(RecordingRoleSpec spec);
		public abstract RecordingRole	Role(RecordingRoleSpec spec);

		//:---------------------------------------------------------------------->


		// Role makers:<------------------------------------------------------------------

		public abstract IPresence			MakePresence(RecordingConcept recordingConcept);
		/// <summary>
		/// Presence and absence are built from a RecordingConcept, an associated recording from a
		/// Recordings basis.
		/// </summary>
		public abstract IAbsence			MakeAbsence(RecordingConcept recordingConcept);
		public abstract IAssociatedRecording MakeAssociatedRecording(Recordings basis);

		//:---------------------------------------------------------------------->

		public abstract bool IsValid();
		public abstract IRecording Copy();
		public abstract void SetLocation(BusinessObjectCollection<Item> locations, string locationName,string locationName2);

	}
}
