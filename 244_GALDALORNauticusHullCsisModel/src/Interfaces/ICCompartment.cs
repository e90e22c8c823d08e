/*
 * Declares a compartment record keyed by CCompartment_Id, holding name and id strings, mMOID, Cibs
 * codes, a rule code, ship id, hold number, assembly id, an rVessel string, a data version, a
 * user-data flag and a member info tag. ICCompAttr, ICCompGeometryAttr, ICBoundingBox,
 * ICContainerBay and ICCellRow carry the same CCompartment_Id name, and each of them has null
 * methods for it.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCompartment
{
    /// <summary>
    /// Only this key lacks an Is...Null/Set...Null pair in ICCompartment, so here it always reads
    /// as an int, while the same-named members on the related records can be marked null.
    /// </summary>
    int CCompartment_Id { get; set; }
    
    string mName { get; set; }
    
    string mId { get; set; }
    
    string mMOID { get; set; }
    
    string mCibsFunctionCode { get; set; }
    
    string mCibsComponentCode { get; set; }
    
    int mRuleCode { get; set; }
    
    string mShipID { get; set; }
    
    int mHoldNo { get; set; }
    
    string mAssemblyId { get; set; }
    
    string rVessel { get; set; }
    
    string C_OID { get; set; }
    
    int mDataVersion { get; set; }
    
    /// <summary>
    /// mDataFromUser is a nullable bool, so a caller may find it marked null as well as true or
    /// false.
    /// </summary>
    bool mDataFromUser { get; set; }
    
    string mMemberInfoTag { get; set; }
    
    public bool IsmNameNull();
    
    public void SetmNameNull();
    
    public bool IsmIdNull();
    
    public void SetmIdNull();
    
    public bool IsmMOIDNull();
    
    public void SetmMOIDNull();
    
    public bool IsmCibsFunctionCodeNull();
    
    public void SetmCibsFunctionCodeNull();
    
    public bool IsmCibsComponentCodeNull();
    
    public void SetmCibsComponentCodeNull();
    
    public bool IsmRuleCodeNull();
    
    public void SetmRuleCodeNull();
    
    public bool IsmShipIDNull();
    
    public void SetmShipIDNull();
    
    public bool IsmHoldNoNull();
    
    public void SetmHoldNoNull();
    
    public bool IsmAssemblyIdNull();
    
    public void SetmAssemblyIdNull();
    
    public bool IsrVesselNull();
    
    public void SetrVesselNull();
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
    
    public bool IsmDataVersionNull();
    
    public void SetmDataVersionNull();
    
    public bool IsmDataFromUserNull();
    
    public void SetmDataFromUserNull();
    
    public bool IsmMemberInfoTagNull();
    
    public void SetmMemberInfoTagNull();
}
