/*
 * Presence is a qualitative recording that can be closed. Each Close overload goes through
 * CloseRecording. CloseRecording builds a successor recording, copies this recording's location
 * and PmodRef data onto it, passes it to Invalidate together with the closing date, and fires
 * Core's optional change callback. The successor is a presence when the follow-up protocol names
 * an outcome concept, and an absence of this recording's own concept otherwise. The task-taking
 * overload also links both recordings to the follow-up task.
 */
using System;
namespace GALDALOR.BRIX.BRUM
{
    public class Presence : QualitativeRecording, IPresence
    {
        public Presence(IUnitOfWork unitOfWork) : base(unitOfWork) {}
        public Presence(RecordingConcept recordingConcept, IUnitOfWork unitOfWork) : base(recordingConcept, unitOfWork) {}
        public Presence(Guid oid, RecordingCore core, RecordingConcept recordingConcept, IUnitOfWork unitOfWork) : base (oid, core, recordingConcept, unitOfWork) {}
        public Presence(Guid oid, RecordingCore core, IUnitOfWork unitOfWork) : base(oid, core, unitOfWork) {}
        internal Presence(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}

        /// <summary>
        /// The copy is built with this recording's concept and unit of work, then given the
        /// supplied oid and this recording's Core.
        /// </summary>
        public override RecordingRole CopyRole(Guid oid)
        {
            Presence newPresence = new Presence(RecordingConcept, UnitOfWork);
            newPresence.Oid = oid;
            newPresence.Core = Core;
            return newPresence;
        }

        /// <summary>
        /// The loop keeps the Target of the last OutcomeFunction it meets, so with several outcome
        /// functions the later one wins. For example, start functions [OutcomeFunction→A, other,
        /// OutcomeFunction→B] give a presence of B; with none, or with a null protocol, the result
        /// is an absence of this recording's concept.
        /// </summary>
        private IQualitativeRecording CreateClosingRecording(Protocol followUpProtocol)
        {
            IQualitativeRecording rec = null;
            RecordingConcept recordingConcept = null;
            if( followUpProtocol != null)
            {
                foreach(StartFunction sf in followUpProtocol.StartFunctions.Data.Values)
                {
                    if( sf is OutcomeFunction )
                    {
                        recordingConcept = (sf as OutcomeFunction).Target;
                    }
                }
            }
            if(recordingConcept != null )
                rec = RecordingFactory.GetInstance().CreatePresence(Name, Item, recordingConcept, UnitOfWork);
            else
                rec = RecordingFactory.GetInstance().CreateAbsence(Name, Item, RecordingConcept, UnitOfWork);
            rec.Items.Add(Items);
            return rec;
        }

        public IQualitativeRecording Close(DateTime closedOn, ITask followUp)
        {
            // The successor is created before the task is touched, so AddRecording receives a
            // fully populated recording.
            IQualitativeRecording rec = CloseRecording(closedOn, followUp.Protocol);
            followUp.AddTriggeredByRecording(this);
            followUp.AddRecording(rec);
            return rec;
        }

        private IQualitativeRecording CloseRecording(DateTime closedOn, Protocol followUpProtocol)
        {
            IQualitativeRecording rec = CreateClosingRecording(followUpProtocol);
            rec.Location = Location;
            rec.LocationName1 = LocationName1;
            rec.LocationName2 = LocationName2;
            rec.PmodRef = PmodRef;
            rec.Task = this.FollowUpTask;
            // Invalidate receives both the successor and closedOn, after all copied fields are set
            // on the successor.
            Invalidate(rec, closedOn);
            // NotifyChange is an optional delegate; the null check lets recordings without a
            // listener close without a NullReferenceException.
            if (Core.NotifyChange != null) { Core.NotifyChange(this, false);  }

            return rec;
        }

        /// <summary>
        /// A null protocol is passed here, so this overload and Close() always produce an absence.
        /// </summary>
        public IQualitativeRecording Close(DateTime closedOn)
        {
            return CloseRecording(closedOn, null);
        }

        public IQualitativeRecording Close()
        {
            // DateTime.Today is midnight of the current local date, not the current time.
            return Close(DateTime.Today);
        }

        public IAbsence MakeAbsence()
        {
            return Core.MakeAbsence(RecordingConcept);
        }

        /// <summary>
        /// A non-negative concept severity is taken directly; a negative one makes the concept fall
        /// back to GetBestSeverity.
        /// </summary>
        protected override int GetSeverity()
        {
            if (RecordingConcept.Severity >= 0)
            {
                return RecordingConcept.GetSeverity();
            }
            else
            {
                return RecordingConcept.GetBestSeverity();
            }
        }

        public override string ToString()
        {
            return RecordingConcept.Name;
        }
    }
}
