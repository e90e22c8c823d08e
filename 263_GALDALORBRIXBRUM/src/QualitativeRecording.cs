/*
 * Abstract base for recording roles tied to a recording concept, carrying severity in three fields
 * that SetSeverity keeps equal. Subclasses supply their own severity through GetSeverity.
 * SetSeverity combines it with the basis when the recording is also an associated recording, then
 * repeats the computation for every qualitative assessment. Invalidate retires other valid
 * recordings on the same item that this one supersedes, and GetSuperType finds a phenomenon above
 * the concept.
 */
using System;
using System.Xml.XPath;

namespace GALDALOR.BRIX.BRUM

{
	/// <summary>
	/// Summary description for QualitativeRecording.
	/// </summary>
	public abstract class QualitativeRecording : RecordingRole, IQualitativeRecording
	{

        private RecordingConcept recordingConcept;
        private int possibleSeverity = 0;
        private int availableSeverity = 0;
        private int severity = 0;

        public QualitativeRecording(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {}

        public QualitativeRecording(System.Guid oid, RecordingConcept recordingConcept, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
            this.recordingConcept = recordingConcept;
            // Constructors given a concept compute severity at once; the others leave the three
            // severity fields at 0.
            SetSeverity();
        }

        public QualitativeRecording(System.Guid oid, RecordingCore core, RecordingConcept recordingConcept, IUnitOfWork unitOfWork)
            : base(oid, core, unitOfWork)
        {
            this.recordingConcept = recordingConcept;
            SetSeverity();
        }

        public QualitativeRecording(RecordingConcept recordingConcept, IUnitOfWork unitOfWork)
            : base(unitOfWork) 
        {
            this.recordingConcept = recordingConcept;
            SetSeverity();
        }

        internal QualitativeRecording(System.Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {}
        
        public QualitativeRecording(System.Guid oid, RecordingCore core, IUnitOfWork unitOfWork)
            : base(oid, core, unitOfWork)
        {}

        public RecordingConcept RecordingConcept
        {
            get
            {
                Load();
                return recordingConcept;
            }

            set
            {
                Load();
                recordingConcept = value;
                // Severity is recomputed and the change announced only when the role is loaded and
                // the concept is not null. Otherwise the value is just stored, but markDirty runs
                // in both cases.
                if (IsLoaded && recordingConcept != null)
                {
                    SetSeverity();
                    if (Core.NotifyChange != null)
                        Core.NotifyChange(this, false);
                }
                
                markDirty();
            }
        }

        public int Severity
        {
            get
            {
                Load();
                return severity;
            }

            set
            {
                Load();
                severity = value;
                markDirty();
            }
        }

        public int PossibleSeverity
        {
            get
            {
                Load();
                return possibleSeverity;
            }

            set
            {
                Load();
                possibleSeverity = value;
                markDirty();
            }
        }

        public int AvailableSeverity
        {
            get
            {
                Load();
                return availableSeverity;
            }

            set
            {
                Load();
                availableSeverity = value;
                markDirty();
            }
        }

        private void SetSeverity()
        {
            int s = GetSeverity();

            // A negative concept severity inverts the NC flag: Severity -1 with NC true gives
            // NonConformity false.
            this.NonConformity = this.RecordingConcept.Severity >= 0 ? this.RecordingConcept.NC : !this.RecordingConcept.NC;
            
            if (IsAssociatedRecording())
            {
                // Severity becomes the highest of this role's own value and those of its
                // qualitative basis members, and nonconformity turns true if any basis member is
                // nonconforming. A qualitative member that is not a QualitativeRecording is
                // skipped by the continue, including its nonconformity. Own 2 with basis 1 and 5
                // gives 5.
                foreach (IRecording rec in this.AssociatedRecording.Basis.Data.Values)
                {
                    if (rec.IsQualitativeRecording())
                    {
                        IQualitativeRecording theQR = rec.QualitativeRecording;
                        QualitativeRecording theRecord = theQR as QualitativeRecording;
                        if (theRecord == null)
                            continue;
                        int ss = theRecord.GetSeverity();
                        if (ss > s)
                            s = ss;
                    }
                    if (!NonConformity)
                        NonConformity = rec.NonConformity;
                }
            }

            Severity = s;
            PossibleSeverity = s;
            AvailableSeverity = s;

            // Update child assessments
            foreach (IRecording aassessment in this.Assessments)
            {
                if (aassessment.IsQualitativeRecording())
                    (aassessment.QualitativeRecording as QualitativeRecording).SetSeverity();
            }
        }

        protected abstract int GetSeverity();

        public void Invalidate(BusinessObjectCollection<Item> locations) 
        {
            // Without an item there are no sibling recordings to compare, so nothing is
            // invalidated.
            if (this.Item == null) // We should always have an item except for a simple recording!
                return;
            Recordings allFindings = this.Item.Recordings.Data as Recordings;
            foreach (IRecording rx in allFindings.Values) 
            {

                // Only other valid qualitative recordings of the same item are candidates. When
                // this concept is a phenomenon, a candidate must be a phenomenon of the same
                // PhenomenonType; otherwise it must have the very same concept.
                if (rx.IsQualitativeRecording() && (rx.IsValid() && !rx.Equals(this)))
                {
                    bool invalidate = false;

                    IQualitativeRecording qx = rx.QualitativeRecording;

                    Phenomenon xScooby = this.RecordingConcept as Phenomenon;

                    if (xScooby != null)
                    {
                        Phenomenon qScooby = qx.RecordingConcept as Phenomenon;

                        if (qScooby != null)
                        {
                            // Reject earlier reports from same category and related to same location
                            if (xScooby.PhenomenonType == qScooby.PhenomenonType)
                            {
                                invalidate = true;
                            }
                        }
                    }
                    else 
                    {
                        // Reject earlier reports from same concept and related to same location
                        if (qx.RecordingConcept == this.RecordingConcept)
                        {
                            invalidate = true;
                        }
                    }
                    if (invalidate)
                    {
                        invalidate = false;
                        // A candidate is confirmed when one of its items is among locations, or
                        // when locations contain its item and it was recorded before this
                        // recording. The second test runs inside the item loop, so a candidate
                        // with no items is never confirmed.
                        foreach (Item l1 in rx.Items)
                        {
                            foreach (Item l2 in locations)
                            {
                                if (l1.Equals(l2))
                                    invalidate = true;
                                if (l2.Equals(rx.Item) && ((rx.RecordedOn.Subtract(this.RecordedOn).Ticks < 0)))
                                    invalidate = true;
                            }
                        }
                    }
                    if (invalidate)
                        qx.Invalidate(this, DateTime.Now);
                }
            }
        }

        public Phenomenon GetSuperType(PhenomenonType phenomenonType)
        {
            // Returns the first phenomenon of the type, in the collection's value order, that the
            // concept has as a supertype, or null.
            foreach (Phenomenon p in phenomenonType.Phenomena.Data.Values)
            {
                if (this.RecordingConcept.HasSuperType(p) == true)
                    return p;
            }
            return null;
        }
        
        public Phenomenon GetSuperType(string phenomenonType)
        {
            if (this.RecordingConcept.HasSuperType(phenomenonType) != null) 
                return this.RecordingConcept.HasSuperType(phenomenonType);
            else 
                return null;   
        }
	}
}
