/*
 * Declares a location record for a compartment, given as int positions, absolute distances with
 * their int type codes, and string frame and deck numbers. Every member has a null query and
 * marker.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICMOLocation
{
	/// <summary>
	/// CCompartment_Id can itself be marked null, so a location need not be tied to a compartment
	/// through this interface.
	/// </summary>
	int CCompartment_Id { get; set; }
	int mTransversalPosition { get; set; }
	int mLongitudinalPosition { get; set; }
	int mVerticalPosition { get; set; }
	int mSequencer { get; set; }
	string mQualifier { get; set; }
	/// <summary>
	/// Frame and deck numbers are strings rather than ints, so values that are not plain numbers
	/// are possible, and comparisons are textual unless the caller parses them.
	/// </summary>
	string mFrameNoAftEnd { get; set; }
	string mFrameNoFwdEnd { get; set; }
	/// <summary>
	/// Each absolute distance is an int paired with a separate int type code. The interface does
	/// not link the two, so setting one without the other is allowed.
	/// </summary>
	int mTransverseAbsoluteDistance { get; set; }
	int mTransverseAbsoluteType { get; set; }
	int mLongitudinalAbsoluteDistance { get; set; }
	int mLongitudinalAbsoluteType { get; set; }
	string mFrameNo { get; set; }
	int mVerticalAbsoluteDistance { get; set; }
	int mVerticalAbsoluteType { get; set; }
	string mDeckNo { get; set; }
	string C_OID { get; set; }
	string mMemberInfoTag { get; set; }

	bool IsCCompartment_IdNull();
	void SetCCompartment_IdNull();
	bool IsmTransversalPositionNull();
	void SetmTransversalPositionNull();
	bool IsmLongitudinalPositionNull();
	void SetmLongitudinalPositionNull();
	bool IsmVerticalPositionNull();
	void SetmVerticalPositionNull();
	bool IsmSequencerNull();
	void SetmSequencerNull();
	bool IsmQualifierNull();
	void SetmQualifierNull();
	bool IsmFrameNoAftEndNull();
	void SetmFrameNoAftEndNull();
	bool IsmFrameNoFwdEndNull();
	void SetmFrameNoFwdEndNull();
	bool IsmTransverseAbsoluteDistanceNull();
	void SetmTransverseAbsoluteDistanceNull();
	bool IsmTransverseAbsoluteTypeNull();
	void SetmTransverseAbsoluteTypeNull();
	bool IsmLongitudinalAbsoluteDistanceNull();
	void SetmLongitudinalAbsoluteDistanceNull();
	bool IsmLongitudinalAbsoluteTypeNull();
	void SetmLongitudinalAbsoluteTypeNull();
	bool IsmFrameNoNull();
	void SetmFrameNoNull();
	bool IsmVerticalAbsoluteDistanceNull();
	void SetmVerticalAbsoluteDistanceNull();
	bool IsmVerticalAbsoluteTypeNull();
	void SetmVerticalAbsoluteTypeNull();
	bool IsmDeckNoNull();
	void SetmDeckNoNull();
	bool IsC_OIDNull();
	void SetC_OIDNull();
	bool IsmMemberInfoTagNull();
	void SetmMemberInfoTagNull();
}
