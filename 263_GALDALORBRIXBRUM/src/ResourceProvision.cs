namespace GALDALOR.BRIX.BRUM {
	using System;
	
	/// <summary>
	/// An operating scope that provides a quantity of a resource.
	/// </summary>
	[Serializable]
	public class ResourceProvision : OperatingScope {
		// Declare variable quantity.
		private Quantity quantity;
		
		/// <summary>
		/// Used when loading an existing provision by oid; the quantity is filled in by the load.
		/// </summary>
		internal ResourceProvision(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}

		/// <summary>
		/// Constructor that takes a name, an associated item, a quantity and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The accountable item.</param>
		/// <param name="aQuantity">The quantity to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public ResourceProvision(string aName, Item item, Quantity aQuantity, IUnitOfWork unitOfWork) : base(aName, item, unitOfWork) {
			quantity = aQuantity;
		}

		/// <summary>
		/// Constructor that takes a name, an associated item, an accountability, a quantity and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The item to be assigned to this instance.</param>
		/// <param name="anAccountability">The accountability to be assigned to this instance.</param>
		/// <param name="aQuantity">The quantity to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public ResourceProvision(string aName, Item item, Accountability anAccountability, Quantity aQuantity, IUnitOfWork unitOfWork) : base(aName, item, anAccountability, unitOfWork) {
			quantity = aQuantity;
		}

		/// <summary>
		/// Gets and sets the quantity.
		/// </summary>
		public Quantity Quantity {
			get {
				Load();
				return quantity;
			}
			set {
				Load();
				// Unlike most setters here, this marks dirty even when the same quantity is
				// assigned again.
				quantity = value;
				markDirty();
			}
		}
	}
}
