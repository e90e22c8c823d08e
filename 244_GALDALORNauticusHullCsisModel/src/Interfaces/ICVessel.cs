/*
 * Describes a vessel. It holds identifiers and codes, a name, ship id, comment, signature and a
 * date kept as text. Eight r-prefixed strings are named after the ICVessel...Attr interfaces, each
 * of which carries its own mShipID. Every member except mShipID has an Is/Set null pair, and none
 * of the Attr interfaces declares a null test for mShipID either.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICVessel
	{
		string mMOID { get; set; }
		int mRuleCode { get; set; }
		string mCibsFunctionCode { get; set; }
		string mCibsComponentCode { get; set; }
		string mName { get; set; }
		string mShipID { get; set; }
		string mComment { get; set; }
		string mSignature { get; set; }
		/// <summary>
		/// mDate is a string, so sorting or comparing dates depends on how callers parse it.
		/// </summary>
		string mDate { get; set; }
		/// <summary>
		/// The r-prefixed members are plain strings; the interface does nothing to check that they
		/// match an existing attribute record.
		/// </summary>
		string rVesselHSLCAttr { get; set; }
		string rVesselShipDataAttr { get; set; }
		string rVesselClassNotationsAttr { get; set; }
		string rVesselEndBhdAttr { get; set; }
		string rVesselMomentAttr { get; set; }
		string rVesselMaterialAttr { get; set; }
		string rVesselPrincipleDataAttr { get; set; }
		string rVesselFlareAttr { get; set; }
		string C_OID { get; set; }

		bool IsmMOIDNull();
		void SetmMOIDNull();
		bool IsmRuleCodeNull();
		void SetmRuleCodeNull();
		bool IsmCibsFunctionCodeNull();
		void SetmCibsFunctionCodeNull();
		bool IsmCibsComponentCodeNull();
		void SetmCibsComponentCodeNull();
		bool IsmNameNull();
		void SetmNameNull();
		bool IsmCommentNull();
		void SetmCommentNull();
		bool IsmSignatureNull();
		void SetmSignatureNull();
		bool IsmDateNull();
		void SetmDateNull();
		bool IsrVesselHSLCAttrNull();
		void SetrVesselHSLCAttrNull();
		bool IsrVesselShipDataAttrNull();
		void SetrVesselShipDataAttrNull();
		bool IsrVesselClassNotationsAttrNull();
		void SetrVesselClassNotationsAttrNull();
		bool IsrVesselEndBhdAttrNull();
		void SetrVesselEndBhdAttrNull();
		bool IsrVesselMomentAttrNull();
		void SetrVesselMomentAttrNull();
		bool IsrVesselMaterialAttrNull();
		void SetrVesselMaterialAttrNull();
		bool IsrVesselPrincipleDataAttrNull();
		void SetrVesselPrincipleDataAttrNull();
		bool IsrVesselFlareAttrNull();
		void SetrVesselFlareAttrNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
	}
}
