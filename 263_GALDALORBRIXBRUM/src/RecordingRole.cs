/*
 * Abstract role layered over a RecordingCore. The core holds the recording data, and a presence,
 * absence, measurement, association, rejection or simple role adds behaviour on top. Almost every
 * property and operation forwards straight to the core, so all roles built on one core read and
 * write the same values. The constructors take the role out of the unit of work's tracking maps,
 * and markDirty is routed to the core's MarkDirtyRole. CreateFor builds the role matching a spec
 * for a given core.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;


namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for RecordingRole.
	/// </summary>
	public abstract class RecordingRole : Recording
	{
		/// <summary>
		/// The core this role forwards to. Members dereference it without a null check, so it has
		/// to be assigned by a constructor or the Core setter before they are used.
		/// </summary>
		private RecordingCore core;

		public abstract RecordingRole CopyRole(System.Guid oid);

        /// <summary>
        /// Chaining to the unit-of-work constructor already drops the role from NewObjects; this
        /// one also drops it from LoadedMap after the core is attached.
        /// </summary>
        public RecordingRole(RecordingCore aCore, IUnitOfWork unitOfWork)
            : this(unitOfWork)
        {
            this.core = aCore;
            this.UnitOfWork.LoadedMap.Remove(this);
            this.UnitOfWork.NewObjects.Remove(this);
        }

		/// <summary>
		/// Only LoadedMap is cleaned here; NewObjects is left as the base constructor set it.
		/// </summary>
		public RecordingRole(System.Guid oid, RecordingCore aCore, IUnitOfWork unitOfWork)
			: base(oid, unitOfWork)
		{
            this.core = aCore;
            this.UnitOfWork.LoadedMap.Remove(this);
		}

        /// <summary>
        /// Loading by oid alone leaves the core unassigned; it has to be set through Core before
        /// forwarded members are used.
        /// </summary>
        internal RecordingRole(System.Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
		{
            this.UnitOfWork.LoadedMap.Remove(this);
		}
        /// <summary>
        /// A new role is removed from NewObjects, so the role itself is not queued as a new object.
        /// </summary>
        public RecordingRole(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            this.UnitOfWork.NewObjects.Remove(this);
        }

		public override IRecording AddAssessment(IRecording anAssessment)
		{
			// Assessments live on the core, so an assessment added through any role of that core
			// is visible from every one of them.
			return core.AddAssessment(anAssessment);
		}

		public override IRecording AddAssessment(IRecording anAssessment, bool aggregateSeverity)
		{
			return core.AddAssessment(anAssessment, aggregateSeverity);
		}

		public override void RemoveAssessment(IAssociatedRecording anAssessment)
		{
			core.RemoveAssessment(anAssessment);
		}

		public override ITask AddFollowUpTask(ITask aTask)
		{
			return core.AddFollowUpTask(aTask);
		}

		#region properties

		public override System.Guid Oid 
		{
			get 
			{ 
				return core.Oid;
			}
			// Reads always come from the core. A write reaches the core only once the role is
			// loaded; before that it goes to the base object's own Oid.
			set
			{
                if (this.IsLoaded) core.Oid = value;
                else base.Oid = value;
			}
		}

		public override string Name
		{
			get
			{
				return core.Name;
			}
			set
			{
				core.Name = value;
			}
		}

		[Info("Number")]
		public override string Number
		{
			get
			{
				return core.Number;
			}
			set
			{
                core.Number = value;
			}
		}

		public override string Description
		{
            get
            {
                return core.Description;
            }
            set
            {
                core.Description = value;
            }
		}

		public override Party RecordedBy
		{
			get
			{
				return core.RecordedBy;
			}
			set
			{
				core.RecordedBy = value;
			}
		}

		public override string ImagePath
		{
			get
			{
				return core.ImagePath;
			}
			set
			{
				core.ImagePath = value;
			}
		}

		public override BusinessObjectCollection<Attachment> Attachments
		{
			get
			{
                // The only forwarded property that calls Load before reading the core.
                this.Load();
				return core.Attachments;
			}
		}
        
		public override RecordingProtocol RecordingProtocol
		{
			get
			{
				return core.RecordingProtocol;
			}
			set
			{
				core.RecordingProtocol = value;
			}
		}

		public override Item Item
		{
			get
			{
				return core.Item;
			}
			set
			{
				core.Item = value;
			}
		}

		public override IRecordable Target
		{
			get
			{
				return core.Target;
			}
			set
			{
				core.Target = value;
			}
		}

		public override BusinessObjectCollection<Item> Items
		{
			get
			{
				return core.Items;
			}
			set
			{
				core.Items = value;
			}
		}

		public override BusinessObjectCollection<Accountability> Accountabilities
		{
			get
			{
				return core.Accountabilities;
			}
			set
			{
				core.Accountabilities = value;
			}
		}

		public override ITask Task
		{
			get
			{
				return core.Task;
			}
			set
			{
				core.Task = value;
			}
		}

		public override ITask FollowUpTask
		{
			get
			{
				return core.FollowUpTask;
			}
			set
			{
				core.FollowUpTask = value;
			}
		}

		public override string PmodRef	
		{
			get
			{
				return core.PmodRef;
			}
			set
			{
				core.PmodRef = value;
			}
		}

		public override string LocationName1
		{
			get
			{
				return core.LocationName1;
			}
			set
			{
				core.LocationName1 = value;
			}
		}

		public override string LocationName2
		{
			get
			{
				return core.LocationName2;
			}
			set
			{
				core.LocationName2 = value;
			}
		}

		public override Geometry Location	
		{
			get
			{
				return core.Location;
			}
			set
			{
				core.Location = value;
			}
		}

		public override DateTime RecordedOn
		{
			get
			{
				return core.RecordedOn;
			}
			set
			{
				core.RecordedOn = value;
			}
		}

		public override DateTime ValidUntil
		{
			get
			{
				return core.ValidUntil;
			}
			set
			{
				core.ValidUntil = value;
			}
		}

		public override IRecording Replacement
		{
			get
			{
				return core.Replacement;
			}
			set
			{
				core.Replacement = value;
			}
		}

		public override IRecording Replaced
		{
			get
			{
				return core.Replaced;
			}
			set
			{
				core.Replaced = value;
			}
		}

		public override IRecording Rejected
		{
			get
			{
				return core.Replaced;
			}
			set
			{
				core.Replaced = value;
			}
		}

        public override bool NonConformity
        {
            get
            {
                return core.NonConformity;
            }
            set
            {
                core.NonConformity = value;
            }
        }
        
		public override bool IsPrimary
		{
			get
			{
				return core.IsPrimary;
			}
			set
			{
				core.IsPrimary = value;
			}
		}

		public override bool HasAttachment
		{
			get
			{
				return core.HasAttachment;
			}
			set
			{
				core.HasAttachment = value;
			}
		}

		public override System.Xml.XmlDocument Properties
		{
			get
			{
				return core.Properties;
			}
			set
			{
				core.Properties = value;
			}
		}

		public override BusinessObjectCollection<IRecording> Assessments
		{
			get
			{
				return core.Assessments;
			}
		}

		#endregion

		/// <summary>
		/// Validity and rejection are core state, so invalidating or rejecting through any role
		/// affects every role of that core. AssociatedRecording overrides this first Invalidate to
		/// also cascade to its basis.
		/// </summary>
		public override void Invalidate(System.DateTime validityEndedOn) 
		{
			core.Invalidate(validityEndedOn);
		}

		public override void Invalidate(IRecording replacement, System.DateTime validityEndedOn) 
		{
			core.Invalidate(replacement, validityEndedOn);
		}

		public override void Revalidate() 
		{
			core.Revalidate();
		}

		public override void Reject(System.DateTime rejectedOn)
		{
			core.Reject(rejectedOn);
		}

		public override void Reject(IRecording rejection, System.DateTime rejectedOn)
		{
			core.Reject(rejection, rejectedOn);
		}

		public override void UndoReject()
		{
			core.UndoReject();
		}

		public override IAssociatedRecording MakeAssociatedRecording(Recordings basis)
		{
			return core.MakeAssociatedRecording(basis);
		}

		
		public override bool IsValid()
		{
			return core.IsValid();
		}

		public override void AddAttachment(Attachment attachment)
		{
			core.AddAttachment(attachment);
		}

		/// <summary>
		/// Role queries and changes go to the core, which therefore decides which roles a recording
		/// has at any time.
		/// </summary>
		public override bool HasRole(RecordingRoleSpec spec)
		{
			return core.HasRole(spec);
		}

		public override void AddRole(RecordingRoleSpec spec)
		{
			core.AddRole(spec);
		}

		public override void RemoveRole(RecordingRoleSpec spec)
		{
			core.RemoveRole(spec);
		}

		public override RecordingRole Role(RecordingRoleSpec spec)
		{
			return core.Role(spec);
		}

		/// <summary>
		/// Each role is built on the core's own oid, core and unit of work, so it shares its
		/// identity with the core. A spec outside the six handled values throws a plain Exception
		/// naming the spec.
		/// </summary>
		public static RecordingRole CreateFor(RecordingRoleSpec spec, RecordingCore core)
		{
			RecordingRole theRole;
			if (spec == RecordingRoleSpec.Presence)
				theRole = new Presence(core.Oid, core, core.UnitOfWork);
			else if (spec == RecordingRoleSpec.Absence)
				theRole = new Absence(core.Oid, core, core.UnitOfWork);
			else if (spec == RecordingRoleSpec.Measurement)
				theRole = new Measurement(core.Oid, core, core.UnitOfWork);
			else if (spec == RecordingRoleSpec.AssociatedRecording)
				theRole = new AssociatedRecording(core.Oid, core, core.UnitOfWork);
			else if (spec == RecordingRoleSpec.RejectedRecording)
				theRole = new RejectedRecording(core.Oid, core, core.UnitOfWork);
			else if (spec == RecordingRoleSpec.SimpleRecording)
                theRole = new SimpleRecording(core.Oid, core, core.UnitOfWork);
			else
				throw new Exception(spec.ToString() + "Not implemenetd in class RecordingRole");
			return theRole;

		}


		#region properties
		public RecordingCore Core
		{
			get
			{
				return core;
			}
			set
			{
				core = value;
			}
		}
		#endregion

		/// <summary>
		/// Changes are reported to the core through MarkDirtyRole, and only when the role is
		/// loaded, so writes made before loading are not reported.
		/// </summary>
		public override void markDirty()
		{
			if (IsLoaded)
                core.MarkDirtyRole();
		}
		
		/// <summary>
		/// Copy and Delete act on the whole core, not just this role.
		/// </summary>
		public override IRecording Copy()
		{
			return core.Copy();
		}

		public override void Delete()
		{
            core.Delete();
		}

		public override void SetLocation(BusinessObjectCollection<Item> locations, string locationName, string locationName2)
		{
			core.SetLocation(locations, locationName, locationName2);
		}

		public override IPresence MakePresence(RecordingConcept recordingConcept)
		{
			return Core.MakePresence(recordingConcept);
		}

		public override IAbsence MakeAbsence(RecordingConcept recordingConcept)
		{
			return Core.MakeAbsence(recordingConcept);
		}

        /// <summary>
        /// Both are empty, so the base object's clean and new bookkeeping does nothing for a role.
        /// </summary>
        public override void markClean()
        {}

        protected override void markNew()
        {}
    }
}
