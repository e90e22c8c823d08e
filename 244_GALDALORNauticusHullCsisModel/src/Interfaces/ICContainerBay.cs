/*
 * Declares a named bay tied to a compartment by CCompartment_Id, with aft and forward X values,
 * C_OID and a member info tag, each nullable through its own Is...Null and Set...Null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICContainerBay
{
    int CCompartment_Id { get; set; }
    
    string mName { get; set; }
    
    /// <summary>
    /// mXAft and mXFwd are nullable separately, so one end can be known while the other is null,
    /// and the interface sets no order between them.
    /// </summary>
    double mXAft { get; set; }
    
    double mXFwd { get; set; }
    
    string C_OID { get; set; }
    
    string mMemberInfoTag { get; set; }
    
    public bool IsCCompartment_IdNull();
    
    public void SetCCompartment_IdNull();
    
    public bool IsmNameNull();
    
    public void SetmNameNull();
    
    public bool IsmXAftNull();
    
    public void SetmXAftNull();
    
    public bool IsmXFwdNull();
    
    public void SetmXFwdNull();
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
    
    public bool IsmMemberInfoTagNull();
    
    public void SetmMemberInfoTagNull();
}
