/*
 * Declares a two-dimensional cell record with its own CCell2D_Id, three further integer ids
 * (CComp2D_Id, CPlanCell2D_Id, CInsideLongCell2D_Id), mExtentID and mPlaneDef strings, and a
 * boolean flag.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCell2DRow
{
    /// <summary>
    /// CCell2D_Id and mAllowTbhdCrossSections have no null methods, so the interface gives no way
    /// to mark them null, while the three other ids do have them.
    /// </summary>
    int CCell2D_Id { get; set; }
    
    int CComp2D_Id { get; set; }
    
    int CPlanCell2D_Id { get; set; }
    
    int CInsideLongCell2D_Id { get; set; }
    
    string mExtentID { get; set; }
    
    string mPlaneDef { get; set; }
    
    bool mAllowTbhdCrossSections { get; set; }
    
    public bool IsCComp2D_IdNull();
    
    public void SetCComp2D_IdNull();
    
    public bool IsCPlanCell2D_IdNull();
    
    public void SetCPlanCell2D_IdNull();
    
    public bool IsCInsideLongCell2D_IdNull();
    
    public void SetCInsideLongCell2D_IdNull();
    
    public bool IsmExtentIDNull();
    
    public void SetmExtentIDNull();
    
    public bool IsmPlaneDefNull();
    
    public void SetmPlaneDefNull();
}
