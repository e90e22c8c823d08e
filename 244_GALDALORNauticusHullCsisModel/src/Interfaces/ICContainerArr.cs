/*
 * Declares a CContainerArr_Id key without null methods and a nullable C_OID string.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICContainerArr
{
    int CContainerArr_Id { get; set; }
    
    string C_OID { get; set; }
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
}
