namespace GALDALOR.BRIX.BRUM {
	using System;
	using System.Xml.Serialization;			// Used for [XmlIgnore]
	
	/// <summary>
	/// An operating scope linked to a recording concept.
	/// </summary>
	[Serializable]
	public class ImprovementScope : OperatingScope {
		// Declare variable recordingConcept.
		private RecordingConcept recordingConcept;
		/// <summary>
		/// Used when loading an existing scope by oid; the recording concept is filled in by the
		/// load.
		/// </summary>
		internal ImprovementScope(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}

		/// <summary>
		/// Constructor that takes a name, an associated item, a recordingConcept and the link to the unit of work. Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The associated item.</param>
		/// <param name="recordingConcept">The recordingConcept to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public ImprovementScope(string aName, Item item, RecordingConcept recordingConcept, IUnitOfWork unitOfWork) : base(aName, item, unitOfWork) {
			this.recordingConcept = recordingConcept;
		}

		/// <summary>
		/// Constructor that takes a name, an associated item, an accountability, a recordingConcept and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The associated item.</param>
		/// <param name="anAccountability">The accountability to be assigned to this instance.</param>
		/// <param name="recordingConcept">The recordingConcept to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public ImprovementScope(string aName, Item item, Accountability anAccountability, RecordingConcept recordingConcept, IUnitOfWork unitOfWork) : base(aName, item, anAccountability, unitOfWork) {
			this.recordingConcept = recordingConcept;
		}
        /// <summary>
        /// Leaves the item and the recording concept unset.
        /// </summary>
        public ImprovementScope(string aName, IUnitOfWork unitOfWork)
            : base(aName, unitOfWork) { }
		/// <summary>
		/// Gets and sets the recordingConcept.
		/// </summary>
		[XmlIgnore]
		public RecordingConcept RecordingConcept {
			get {
				Load();
				return recordingConcept;
			}
			set {
				Load();
				// Marks the scope as changed so the new recording concept is saved.
				recordingConcept = value;
				markDirty();
			}
		}

	}
}
