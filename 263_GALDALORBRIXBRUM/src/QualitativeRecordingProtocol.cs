/*
 * QualitativeRecordingProtocol keeps a lazily loaded collection of the recording concepts it
 * allows. It derives severity bounds and name lookups from that collection and creates presence or
 * absence recordings through RecordingFactory. Every access to the collection goes through the
 * PossibleRecordingConcepts property, so Load always runs first. The oid constructor leaves the
 * collection unmarked, while the name-based constructors mark it loaded straight away, so a new
 * protocol starts with an empty set. The CreateRecording overloads choose between absence and
 * presence from their basis recordings. The static GetRecordingProtocol methods return an existing
 * protocol or a new one.
 */
using System;
using GALDALOR.BRIX;

namespace GALDALOR.BRIX.BRUM
{
    public class QualitativeRecordingProtocol : RecordingProtocol
    {
        /// <summary>
        /// Holds the allowed concepts; a RecordingConcepts list tied to this protocol backs it.
        /// </summary>
        private BusinessObjectCollection<RecordingConcept> possibleRecordingConcepts;

		/// <summary>
		/// Unlike the name-based constructors, this one does not call MarkLoaded on the collection.
		/// </summary>
		public QualitativeRecordingProtocol(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork)
		{
			possibleRecordingConcepts = new BusinessObjectCollection<RecordingConcept>(new RecordingConcepts(this));
		}

        public QualitativeRecordingProtocol(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork)
		{
			possibleRecordingConcepts = new BusinessObjectCollection<RecordingConcept>(new RecordingConcepts(this));
            possibleRecordingConcepts.MarkLoaded();
		}

        public QualitativeRecordingProtocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork) : base(aName, aCode, aDescription, unitOfWork)
		{
			possibleRecordingConcepts = new BusinessObjectCollection<RecordingConcept>(new RecordingConcepts(this));
            possibleRecordingConcepts.MarkLoaded();
        }

        /// <summary>
        /// Returns the concepts that are assosciated with this recording protocol. 
        /// </summary>
        public BusinessObjectCollection<RecordingConcept> PossibleRecordingConcepts
		{
			// Load runs before the field is returned, so callers see the protocol's loaded state.
			get
			{
				Load();
				return possibleRecordingConcepts;
			}
			set
			{
				// Load also runs before assignment, and markDirty is called after the collection
				// is replaced.
				Load();
				possibleRecordingConcepts = value;
				markDirty();
			}
		}

        public double MaxSeverity
        {
            get
            {
                // Starting at negative infinity means an empty collection returns
                // NegativeInfinity. Severities 2, 5 and 3 return 5.
                double result = double.NegativeInfinity;
                foreach( RecordingConcept roleb in this.PossibleRecordingConcepts.Data.Values)
                {
                    if( result < roleb.Severity )
                        result = roleb.Severity;
                }
                return result;
            }
        }

        public double MinSeverity
        {
            get
            {
                // Mirrors MaxSeverity: an empty collection returns PositiveInfinity, and
                // severities 2, 5 and 3 return 2.
                double result = double.PositiveInfinity;
                foreach (RecordingConcept roleb in this.PossibleRecordingConcepts.Data.Values)
                {
                    if (result > roleb.Severity )
                        result = roleb.Severity;
                }
                return result;
            }
        }

        public RecordingConcept AddPossibleRecordingConcept(RecordingConcept possible)
        {
            // The Contains check keeps duplicates out; the argument is returned whether or not it
            // was added.
            if (!this.PossibleRecordingConcepts.Contains(possible))
                this.PossibleRecordingConcepts.Add(possible);
            return possible;
        }

        public void RemovePossibleRecordingConcept(RecordingConcept possible)
        {
            // Removing a concept that is not present does nothing.
            if( this.PossibleRecordingConcepts.Contains(possible))
                this.PossibleRecordingConcepts.Remove(possible);
        }

        public void RemovePossibleRecordingConcepts()
        {
            // Assigning through the property calls markDirty, and MarkLoaded then marks the fresh
            // empty collection as loaded.
            PossibleRecordingConcepts = new BusinessObjectCollection<RecordingConcept>(new RecordingConcepts(this));
            PossibleRecordingConcepts.MarkLoaded();
        }

        public RecordingConcept GetPossibleConcept(string name)
        {
            foreach (RecordingConcept possible in this.PossibleRecordingConcepts.Data.Values)
            {
                // The third argument makes the comparison ignore case, so "Red" matches "red". The
                // first match in enumeration order is returned, and null is returned if there is
                // none.
                if (String.Compare(possible.Name, name, true) == 0)
                    return possible;
            }
            return null;
        }

        public bool HasSingleConcept()
        {
            return (this.PossibleRecordingConcepts.Data.Count == 1);
        }

        public RecordingConcept GetSingleConcept()
        {
            // This expects at least one concept; with several, it returns whichever sits first in
            // Items.
            return this.PossibleRecordingConcepts.Data.Items[0];
        }

        #region Finders
        public IRecording CreateRecording(string name, Item location)
		{
			// No concept is passed to the factory, only this protocol.
			return RecordingFactory.GetInstance().CreatePresence(name, location, null, this, UnitOfWork);
		}

        public IQualitativeRecording CreateRecording(string name, Item location, RecordingConcept recordingConcept)
        {
            return RecordingFactory.GetInstance().CreatePresence(name, location, recordingConcept, this, UnitOfWork);
        }

        public IQualitativeRecording CreateRecording(string name, Item location, RecordingConcept recordingConcept, Recordings basis)
        {
            // absence stays true only while every basis recording is a measurement with an amount
            // of exactly 0. An empty basis therefore yields an absence. Amounts 0 and 0 give an
            // absence, while 0 and 3, or any non-measurement, give a presence named "name with "
            // plus the basis text. IsMeasurement is tested first, so Measurement is read only for
            // measurements.
            bool absence = true;
            foreach (IRecording rec in basis.Values)
            {
                absence = rec.IsMeasurement() && (rec.Measurement.Quantity.Amount == 0) && absence;
            }
            if (absence)
                return RecordingFactory.GetInstance().CreateAssociatedAbsence(name, location, recordingConcept, this, basis, UnitOfWork);
            else
                return RecordingFactory.GetInstance().CreateAssociatedPresence(name + " with " + basis.ToString(), location, recordingConcept, this, basis, UnitOfWork);
        }

        public IQualitativeRecording CreateRecording(string name, Item location, Recordings basis, AssociativeFunction af)
        {
            // Uses the same all-zero test as the overload above, but the concept comes from
            // af.Product.
            bool absence = true;
            foreach (IRecording rec in basis.Values)
            {
                absence = rec.IsMeasurement() && (rec.Measurement.Quantity.Amount == 0) && absence;
            }
            if (absence)
                return RecordingFactory.GetInstance().CreateAssociatedAbsence(name, location, af.Product, this, basis, UnitOfWork);
            else
                return RecordingFactory.GetInstance().CreateAssociatedPresence(name + " with " + basis.ToString(), location, af.Product, this, basis, UnitOfWork);
        }

        public IQualitativeRecording CreateRecording(string name, Item location, ITask task, RecordingConcept recordingConcept)
        {
            // The three task-taking overloads delegate to the matching overload, then set Task on
            // the result.
            IQualitativeRecording rec = CreateRecording(name, location, recordingConcept);
            rec.Task = task;
            return rec;
        }

        public IQualitativeRecording CreateRecording(string name, Item location, ITask task, RecordingConcept recordingConcept, Recordings basis)
        {
            IQualitativeRecording rec = CreateRecording(name, location, recordingConcept, basis);
            rec.Task = task;
            return rec;
        }

        public IQualitativeRecording CreateRecording(string name, Item location, ITask task, Recordings basis, AssociativeFunction af)
        {
            IQualitativeRecording rec = CreateRecording(name, location, basis, af);
            rec.Task = task;
            return rec;
        }

        public static QualitativeRecordingProtocol GetRecordingProtocol(string name, IUnitOfWork unitOfWork)
        {
            // The "as" cast yields null both when nothing is found and when the found protocol is
            // of another kind; either way a new protocol is created.
            QualitativeRecordingProtocol result = RecordingProtocol.FindRecordingProtocol(name, unitOfWork) as QualitativeRecordingProtocol;
            if (result == null)
                result = new QualitativeRecordingProtocol(name, unitOfWork);
            return result;
        }

        public static QualitativeRecordingProtocol GetRecordingProtocol(string name, string code, IUnitOfWork unitOfWork)
        {
            QualitativeRecordingProtocol result = RecordingProtocol.FindRecordingProtocol(name, code, unitOfWork) as QualitativeRecordingProtocol;
            if (result == null)
                result = new QualitativeRecordingProtocol(name, code, "", unitOfWork);
            return result;
        }
        #endregion
    }
}
