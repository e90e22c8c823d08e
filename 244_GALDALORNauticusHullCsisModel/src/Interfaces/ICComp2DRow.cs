/*
 * Declares a record keyed by CComp2D_Id, the id that ICCell2DRow also carries, holding a group
 * string, start number, step, direction and side text plus category and compartment-type codes,
 * with null methods for every member except the key.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICComp2DRow
{
    int CComp2D_Id { get; set; }
    
    string mGroup { get; set; }
    
    /// <summary>
    /// mStartNo and mStep are separately nullable ints, so finding one set does not mean the other
    /// is; check each with its own Is...Null method.
    /// </summary>
    int mStartNo { get; set; }
    
    int mStep { get; set; }
    
    string mDirection { get; set; }
    
    string mSideText { get; set; }
    
    int mCategory { get; set; }
    
    int mCSRCompartmentType { get; set; }
    
    public bool IsmGroupNull();
    
    public void SetmGroupNull();
    
    public bool IsmStartNoNull();
    
    public void SetmStartNoNull();
    
    public bool IsmStepNull();
    
    public void SetmStepNull();
    
    public bool IsmDirectionNull();
    
    public void SetmDirectionNull();
    
    public bool IsmSideTextNull();
    
    public void SetmSideTextNull();
    
    public bool IsmCategoryNull();
    
    public void SetmCategoryNull();
    
    public bool IsmCSRCompartmentTypeNull();
    
    public void SetmCSRCompartmentTypeNull();
}
