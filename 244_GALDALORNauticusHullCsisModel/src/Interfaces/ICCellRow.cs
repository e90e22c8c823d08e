/*
 * Declares a cell record that links by id to a 2D cell (CCell2D_Id, as on ICCell2DRow) and to a
 * compartment, with an extent string; CCell_Id is the only member without a null-method pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCellRow
{
    int CCell_Id { get; set; }
    
    int CCell2D_Id { get; set; }
    
    int CCompartment_Id { get; set; }
    
    string mExtentID { get; set; }
    
    public bool IsCCell2D_IdNull();
    
    public void SetCCell2D_IdNull();
    
    public bool IsCCompartment_IdNull();
    
    public void SetCCompartment_IdNull();
    
    public bool IsmExtentIDNull();
    
    public void SetmExtentIDNull();
}
