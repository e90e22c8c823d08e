namespace GALDALOR.BRIX.BRUM {
	using System;
	using System.Xml.Serialization;			// Used for [XmlIgnore]
	
	/// <summary>
	/// An operating scope linked to a function type.
	/// </summary>
	[Serializable]
	public class MaintenanceScope : OperatingScope {
		// Declare variable functionType.
		private FunctionType functionType;
		/// <summary>
		/// Parameterless constructor; it leaves the unit of work, the items collection and the
		/// function type unset.
		/// </summary>
		public MaintenanceScope()
			: base() {}

		/// <summary>
		/// Loads an existing scope by oid; unlike the other scope types, this constructor is
		/// public.
		/// </summary>
		public MaintenanceScope(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}

		/// <summary>
		/// Constructor that takes a name, an associated item, a functionType and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The associated item.</param>
		/// <param name="functionType">The functionType to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public MaintenanceScope(string aName, Item item, FunctionType functionType, IUnitOfWork unitOfWork) : base(aName, item, unitOfWork) {
			this.functionType = functionType;
		}

		/// <summary>
		/// Constructor that takes a name, an associated item, an accountability, a functionType and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The associated item.</param>
		/// <param name="anAccountability">The accountability to be assigned to this instance.</param>
		/// <param name="functionType">The functionType to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public MaintenanceScope(string aName, Item item, Accountability anAccountability, FunctionType functionType, IUnitOfWork unitOfWork) : base(aName, item, anAccountability, unitOfWork) {
			this.functionType = functionType;
		}
        /// <summary>
        /// Leaves the item and the function type unset.
        /// </summary>
        public MaintenanceScope(string aName, IUnitOfWork unitOfWork)
            : base(aName, unitOfWork)
        {
        }
		/// <summary>
		/// Gets and sets the functionType.
		/// </summary>
		[XmlIgnore]
		public FunctionType FunctionType {
			get {
				Load();
				return functionType;
			}
			set {
				Load();
				markDirty(functionType == value);
				functionType = value;
			}
		}
	}
}
