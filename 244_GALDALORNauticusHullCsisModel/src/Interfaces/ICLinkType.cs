/*
 * Declares a link type record with name, description and C_OID strings; as in ICLink, mShipID has
 * no null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
	/// <summary>
	/// Provides property support for LinkType classes.
	/// </summary>
	public interface ICLinkType
	{
		string mShipID { get; set; }
		string mName { get; set; }
		string mDescription { get; set; }
		string C_OID { get; set; }

		bool IsmNameNull();
		void SetmNameNull();
		bool IsmDescriptionNull();
		void SetmDescriptionNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
	}
}
