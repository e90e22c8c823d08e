/*
 * Qualitative recording role stating that a recording concept was not found. It derives its
 * severity from that concept, prints itself as "No" followed by the concept name, and can be
 * copied onto a new oid or turned into a presence through its core.
 */
using System;
using System.Xml.XPath;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for Absence.
	/// </summary>
	public class Absence : QualitativeRecording, IAbsence
	{
        public Absence(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        { }

        public Absence(RecordingConcept recordingConcept, IUnitOfWork unitOfWork)
            : base(recordingConcept, unitOfWork)
        {}

        public Absence(System.Guid oid, RecordingCore core, RecordingConcept recordingConcept, IUnitOfWork unitOfWork)
            : base(oid, core, recordingConcept, unitOfWork)
        {}
		
        public Absence(System.Guid oid, RecordingCore core, IUnitOfWork unitOfWork)
			: base(oid, core, unitOfWork)
		{}

        internal Absence(System.Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {}

		/// <summary>
		/// The copy is given this role's own core object rather than a new one, so core-backed
		/// values are common to both roles.
		/// </summary>
		public override RecordingRole CopyRole(System.Guid oid)
		{
			Absence absence = new Absence(this.RecordingConcept, this.UnitOfWork);
			absence.Oid = oid;
			absence.Core = this.Core;
			return absence;
		}

		public IPresence MakePresence()
		{
			return Core.MakePresence(this.RecordingConcept);
		}

		override protected int GetSeverity() 
		{
			// A negative concept severity selects GetSeverity; zero or more selects
			// GetBestSeverity.
			if (this.RecordingConcept.Severity < 0) 
				return this.RecordingConcept.GetSeverity();
			else 
				return this.RecordingConcept.GetBestSeverity();		
		}

		public override string ToString()
		{
			return String.Format("No {0}", this.RecordingConcept.Name);
		}

	}
}
