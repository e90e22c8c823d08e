/*
 * Two interfaces describe record-like objects in which every value comes as a property plus an
 * Is…Null test and a Set…Null method, so a caller can tell an unset value from a stored one.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel;

using System;

public interface ICCompAndLoadsLinkType
{
    string mShipID { get; set; }
    Boolean IsmShipIDNull();
    void SetmShipIDNull();
    string mName { get; set; }
    Boolean IsmNameNull();
    void SetmNameNull();
    string mDescription { get; set; }
    Boolean IsmDescriptionNull();
    void SetmDescriptionNull();
    string C_OID { get; set; }
    Boolean IsC_OIDNull();
    void SetC_OIDNull();
}
/// <summary>
/// Describes one named attribute of an owner. The five value properties (mBstrVal, mLVal, mBoolVal,
/// mDblVal, mDateVal) line up one for one with the five DynAttrType members: String, Long, Bool,
/// Double, Date.
/// </summary>
public interface ICCompAndLoadsDynamicAttributes
{
    string mOwnerId { get; set; }
    Boolean IsmOwnerIdNull();
    void SetmOwnerIdNull();
    /// <summary>
    /// int, Boolean, double and DateTime properties can't hold null in C#, so for those values the
    /// null state can be read only through the paired Is…Null method, never from the property
    /// itself.
    /// </summary>
    int mOwnerType { get; set; }
    Boolean IsmOwnerTypeNull();
    void SetmOwnerTypeNull();
    string mAttributeName { get; set; }
    Boolean IsmAttributeNameNull();
    void SetmAttributeNameNull();
    int mAttributeId { get; set; }
    Boolean IsmAttributeIdNull();
    void SetmAttributeIdNull();
    int mAttributeType { get; set; }
    Boolean IsmAttributeTypeNull();
    void SetmAttributeTypeNull();
    string mBstrVal { get; set; }
    Boolean IsmBstrValNull();
    void SetmBstrValNull();
    int mLVal { get; set; }
    Boolean IsmLValNull();
    void SetmLValNull();
    Boolean mBoolVal { get; set; }
    Boolean IsmBoolValNull();
    void SetmBoolValNull();
    double mDblVal { get; set; }
    Boolean IsmDblValNull();
    void SetmDblValNull();
    DateTime mDateVal { get; set; }
    Boolean IsmDateValNull();
    void SetmDateValNull();
    string rOwner { get; set; }
    Boolean IsrOwnerNull();
    void SetrOwnerNull();
    string C_OID { get; set; }
    Boolean IsC_OIDNull();
    void SetC_OIDNull();
    string mMemberInfoTag { get; set; }
    Boolean IsmMemberInfoTagNull();
    void SetmMemberInfoTagNull();
}
