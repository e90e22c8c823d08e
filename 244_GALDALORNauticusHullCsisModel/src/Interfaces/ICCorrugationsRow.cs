/*
 * Declares a record keyed by CTransBulkPositions_Id, the same key name as on ICBhdStingersRow,
 * holding a front width, mWidtSideProj, a height and an integer count, each with an Is...Null and
 * Set...Null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCorrugationsRow
{
    int CTransBulkPositions_Id { get; set; }
    
    double mWidthFront { get; set; }
    
    double mWidtSideProj { get; set; }
    
    double mHeight { get; set; }
    
    /// <summary>
    /// mCount is an int, so a count of zero and a null count are different states, and only
    /// IsmCountNull tells them apart.
    /// </summary>
    int mCount { get; set; }
    
    public bool IsCTransBulkPositions_IdNull();
    
    public void SetCTransBulkPositions_IdNull();
    
    public bool IsmWidthFrontNull();
    
    public void SetmWidthFrontNull();
    
    public bool IsmWidtSideProjNull();
    
    public void SetmWidtSideProjNull();
    
    public bool IsmHeightNull();
    
    public void SetmHeightNull();
    
    public bool IsmCountNull();
    
    public void SetmCountNull();
}
