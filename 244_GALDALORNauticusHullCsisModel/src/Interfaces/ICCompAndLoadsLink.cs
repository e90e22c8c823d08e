/*
 * Declares a link record made only of string properties (a ship id, an external name and id, rMO,
 * rLinkType and C_OID), each with an Is...Null and Set...Null pair, and unlike the other records
 * here it declares no integer id property.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCompAndLoadsLink
{
    string mShipID { get; set; }
    
    string mExternalName { get; set; }
    
    string mExternalId { get; set; }
    
    string rMO { get; set; }
    
    string rLinkType { get; set; }
    
    string C_OID { get; set; }
    
    public bool IsmShipIDNull();
    
    public void SetmShipIDNull();
    
    public bool IsmExternalNameNull();
    
    public void SetmExternalNameNull();
    
    public bool IsmExternalIdNull();
    
    public void SetmExternalIdNull();
    
    public bool IsrMONull();
    
    public void SetrMONull();
    
    public bool IsrLinkTypeNull();
    
    public void SetrLinkTypeNull();
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
}
