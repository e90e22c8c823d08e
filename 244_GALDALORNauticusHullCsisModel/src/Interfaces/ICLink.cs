/*
 * Declares a link record that ties external name and id strings to the reference strings rLinkType
 * and rMO; every member is a string.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
	/// <summary>
	/// Provides property support for Link classes.
	/// </summary>
	public interface ICLink
	{
		/// <summary>
		/// mShipID alone has no null pair, so it cannot be marked null through this interface.
		/// </summary>
		string mShipID { get; set; }
		string mExternalName { get; set; }
		string mExternalId { get; set; }
		string rLinkType { get; set; }
		string rMO { get; set; }
		string C_OID { get; set; }

		bool IsmExternalNameNull();
		void SetmExternalNameNull();
		bool IsmExternalIdNull();
		void SetmExternalIdNull();
		bool IsrLinkTypeNull();
		void SetrLinkTypeNull();
		bool IsrMONull();
		void SetrMONull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
	}
}
