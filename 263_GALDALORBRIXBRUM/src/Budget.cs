namespace GALDALOR.BRIX.BRUM {
	using System;

	/// <summary>
	/// A resource provision given as an amount of money.
	/// </summary>
	[Serializable]
	public class Budget : ResourceProvision {
		
		/// <summary>
		/// Used when loading an existing budget by oid.
		/// </summary>
		internal Budget(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}
	
		/// <summary>
		/// Constructor that takes a name, an associated item, a money and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The item to be assigned to this instance.</param>
		/// <param name="aMoney">The money to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public Budget(string aName, Item item, Money aMoney, IUnitOfWork unitOfWork) : base(aName, item, aMoney, unitOfWork) {
		}

		/// <summary>
		/// Constructor that takes a name, an associated item, an accountability, a money and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The item to be assigned to this instance.</param>
		/// <param name="anAccountability">The accountability to be assigned to this instance.</param>
		/// <param name="aMoney">The money to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public Budget(string aName, Item item, Accountability anAccountability, Money aMoney, IUnitOfWork unitOfWork) : base(aName, item, anAccountability, aMoney, unitOfWork) {
		}
	}
}
