/*
 * Declares a box given by minimum and maximum X, Y and Z coordinates, tied to a compartment
 * through CCompartment_Id and carrying C_OID and mMemberInfoTag strings; each of the nine
 * properties has an Is...Null and Set...Null pair, so any single coordinate can be null while the
 * others are set.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICBoundingBox
{
    int CCompartment_Id { get; set; }
    
    /// <summary>
    /// Nothing in the interface requires mBBoxMinX to be no greater than mBBoxMaxX, or the same for
    /// Y and Z, so any such ordering is left to implementers and callers.
    /// </summary>
    double mBBoxMinX { get; set; }
    
    double mBBoxMinY { get; set; }
    
    double mBBoxMinZ { get; set; }
    
    double mBBoxMaxX { get; set; }
    
    double mBBoxMaxY { get; set; }
    
    double mBBoxMaxZ { get; set; }
    
    string C_OID { get; set; }
    
    string mMemberInfoTag { get; set; }
    
    public bool IsCCompartment_IdNull();
    
    public void SetCCompartment_IdNull();
    
    public bool IsmBBoxMinXNull();
    
    public void SetmBBoxMinXNull();
    
    public bool IsmBBoxMinYNull();
    
    public void SetmBBoxMinYNull();
    
    public bool IsmBBoxMinZNull();
    
    public void SetmBBoxMinZNull();
    
    public bool IsmBBoxMaxXNull();
    
    public void SetmBBoxMaxXNull();
    
    public bool IsmBBoxMaxYNull();
    
    public void SetmBBoxMaxYNull();
    
    public bool IsmBBoxMaxZNull();
    
    public void SetmBBoxMaxZNull();
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
    
    public bool IsmMemberInfoTagNull();
    
    public void SetmMemberInfoTagNull();
}
