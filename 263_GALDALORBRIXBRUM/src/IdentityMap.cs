using System.Collections;


namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// The identity map.
	/// </summary>
	public class IdentityMap : Hashtable{
		/// <summary>
		/// Creates the identity map.
		/// </summary>
		public IdentityMap() : base() {}

		/// <summary>
		/// Adds an instance of a BusinessObject to the identity map.
		/// </summary>
		/// <param name="aBusinessObject">The BusinessObject to be added to the identity map.</param>
		public void Add(IBusinessObject aBusinessObject) {
			// Adding an object whose oid is already present replaces the stored instance instead
			// of throwing as Hashtable.Add would.
			if (ContainsKey(aBusinessObject.Oid))
				this[aBusinessObject.Oid] = aBusinessObject;
			else
				base.Add(aBusinessObject.Oid, aBusinessObject);
		}
	}

}
