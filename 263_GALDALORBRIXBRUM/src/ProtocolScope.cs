namespace GALDALOR.BRIX.BRUM {
	using System;
	using System.Xml.Serialization;			// Used for [XmlIgnore]

	/// <summary>
	/// An operating scope linked to a protocol.
	/// </summary>
	[Serializable]
	public class ProtocolScope : OperatingScope {
		//Declares variable protocol
		private Protocol protocol;


		/// <summary>
		/// Leaves the items collection null, so Items returns null until it is set.
		/// </summary>
		public ProtocolScope() : base() {

        }

		internal ProtocolScope(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}


		/// <summary>
		/// Constructor that takes a name, an associated item, a protocol and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The item to be assigned to this instance.</param>
		/// <param name="protocol">The protocol to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public ProtocolScope(string aName, Item item, Protocol protocol, IUnitOfWork unitOfWork) : base(aName, item, unitOfWork) {
			this.protocol = protocol;
		}

		/// <summary>
		/// Constructor that takes a name, an associated item, an accountability, a protocol and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The item to be assigned to this instance.</param>
		/// <param name="anAccountability">The accountability to be assigned to this instance.</param>
		/// <param name="protocol">The protocol to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public ProtocolScope(string aName, Item item, Accountability anAccountability, Protocol protocol, IUnitOfWork unitOfWork) : base(aName, item, anAccountability, unitOfWork) {
			this.protocol = protocol;
		}
        /// <summary>
        /// Constructor that takes a name and the link to the unit of work. 
        /// Initializes this instance with load and save-to-database flag enabled.
        /// </summary>
        /// <param name="aName">The name to be assigned to this instance.</param>
        /// <param name="unitOfWork">The unit of work.</param>
        public ProtocolScope(string aName,IUnitOfWork unitOfWork)
            : base(aName, unitOfWork) {
            // Scopes created without a protocol get the one named "Default", looked up through the
            // same unit of work.
            this.protocol = Protocol.GetProtocol("Default", unitOfWork);
        }

		/// <summary>
		/// Gets and sets the protocol.
		/// </summary>
		[XmlIgnore]
		public Protocol Protocol {
			get {
				Load();
				return protocol;
			}
			set {
				Load();
				markDirty(protocol == value);
				protocol = value;
			}
		}
        
	}
}
