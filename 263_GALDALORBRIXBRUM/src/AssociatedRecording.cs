/*
 * Recording role that ties a recording to the recordings it is based on (its basis) and to an
 * associative function. Adding a basis links both ways: the basis goes into this role's
 * collection, and this role's core goes into the basis's assessments. Severity can be raised to
 * the highest qualitative basis severity. Invalidation, revalidation and removal walk the basis,
 * so its members follow this recording, and change notices go out through the core's NotifyChange
 * callback.
 */
using System;
using System.Xml.XPath;

namespace GALDALOR.BRIX.BRUM

{
	/// <summary>
	/// Summary description for AssociatedRecording.
	/// </summary>
	public class AssociatedRecording : RecordingRole, IAssociatedRecording
	{
		private BusinessObjectCollection<IRecording> basis;
		private AssociativeFunction associativeFunction;  

        public AssociatedRecording(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            // A brand-new role has nothing to fetch, so its basis is marked loaded straight away;
            // the oid-based constructors leave the collection unmarked.
            basis = new BusinessObjectCollection<IRecording>(new Recordings(this));
            basis.MarkLoaded();
        }

		public AssociatedRecording(System.Guid oid, RecordingCore core, IUnitOfWork unitOfWork)
			: base(oid, core, unitOfWork)
		{
			basis = new BusinessObjectCollection<IRecording>(new Recordings(this));
		}

        internal AssociatedRecording(System.Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
            basis = new BusinessObjectCollection<IRecording>(new Recordings(this));
        }

		public BusinessObjectCollection<IRecording> Basis
		{
			get
			{
				Load();
                return basis;
			}
		}

		public AssociativeFunction AssociativeFunction
		{
			get
			{
				Load();
				return associativeFunction;
			}
			set
			{
				Load();
                associativeFunction = value;
				markDirty();
			}
		}

		public void AddBasis(IRecording aBasis)
		{
		    AddBasis(aBasis, true);	
		}

		public void AddBasis(IRecording aBasis, bool aggrgateSeverity)
		{
			Basis.Data.Add(aBasis);
			// The back-link stores the core, not this role, so any role sharing that core sees the
			// same assessment.
			aBasis.Assessments.Add(this.Core);

			// Each call rescans the whole basis and keeps the maximum. Own severity 2 with basis
			// severities 1 and 4 ends at 4. Non-qualitative basis members are ignored.
			if (this.IsQualitativeRecording() && aggrgateSeverity) 
			{
				// Update severity information for this basis
				foreach (IRecording baseElement in this.Basis) 
				{
					if (baseElement.IsQualitativeRecording())
						this.QualitativeRecording.Severity = this.QualitativeRecording.Severity > baseElement.QualitativeRecording.Severity ? this.QualitativeRecording.Severity : baseElement.QualitativeRecording.Severity; 
				}
			}
		}

		public void MarkBasisLoading()
		{
            basis.MarkLoading();
        }

        public void MarkBasisLoaded() 
        {
            basis.MarkLoaded();
		}

		public override void Delete()
		{
			base.Delete();
			basis.Delete();
		}

        public override RecordingRole CopyRole(System.Guid oid)
        {
            AssociatedRecording recordingCopy = new AssociatedRecording(this.UnitOfWork);
            recordingCopy.Core = Core;
            recordingCopy.Oid = oid;
            recordingCopy.AssociativeFunction = this.AssociativeFunction;
            // Each basis member goes through its own Copy and is added with default severity
            // aggregation. This also registers the shared core as an assessment of every copied
            // member.
            foreach (IRecording basisele in this.Basis.Data.Values)
            {
                recordingCopy.AddBasis(basisele.Copy());
            }
            return recordingCopy;
        }

        /// <summary>
        /// Mark any basis that characterizes the same phenomenon by the replacement as invalid.
        /// Then mark the rest of the basis as invalid by the replacement.
        /// </summary>
        /// <param name="replacement"></param>
        /// <param name="validityEndedOn"></param>
        public void InvalidateBasis(IRecording replacement, DateTime validityEndedOn)
        {

            // Reset for every basis member; it becomes true once that member has been invalidated
            // by a matching basis entry of the replacement.
            bool xScoobyDone = false;

            foreach (IRecording rx in this.Basis.Data.Values) 
            {
                xScoobyDone = false;
                if (replacement.IsAssociatedRecording())
                {
                    // See if phenomenona match
                    IAssociatedRecording x = replacement.AssociatedRecording;

                    foreach (IRecording ry in x.Basis.Data.Values)
                    {
                        // The first replacement basis entry with the same RecordingProtocol
                        // becomes this member's replacement. With no match, or when the
                        // replacement is not an association, the whole replacement is used.
                        if (rx.RecordingProtocol == ry.RecordingProtocol)
                        {
                            rx.Invalidate(ry, validityEndedOn);
                            xScoobyDone = true;
                            break;
                        }
                    }
                }
                if (!xScoobyDone)
                    rx.Invalidate(replacement, validityEndedOn);
            }
        }

        /// <summary>
        /// Mark this association as well as its basis as invalid.
        /// </summary>
        /// <param name="validityEndedOn"></param>
        public override void Invalidate(DateTime validityEndedOn)
        {

            // Unlike the inherited override, which forwards to the core's Invalidate, this sets
            // ValidUntil directly. It then gives every basis member the same end date before
            // sending the notice with false.
            this.ValidUntil = validityEndedOn;

            foreach (IRecording rx in this.Basis.Data.Values) 
            {
                rx.Invalidate(validityEndedOn);
            }
            if (Core.NotifyChange != null)
                Core.NotifyChange(this, false);
        }

        /// <summary>
        /// Mark any basis as valid.
        /// </summary>
        public void RevalidateBasis()
        {
            foreach (IRecording rx in this.Basis.Data.Values)
            {
                rx.Revalidate();
            }
            if (Core.NotifyChange != null)
                Core.NotifyChange(this, true);
        }

        /// <summary>
        /// The back-links must be removed while the basis is still filled. Only then is the basis
        /// emptied and the role detached from its core.
        /// </summary>
        public void RemoveAssociations()
		{
			// remove the data structure for this recording
			foreach (IRecording rec in this.Basis)
			{
				rec.RemoveAssessment(this);
			}
			
			basis.Data.Clear();
			Core.RemoveRole(RecordingRoleSpec.AssociatedRecording);
		}
	}
}
