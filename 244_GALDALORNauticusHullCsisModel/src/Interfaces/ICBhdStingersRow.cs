/*
 * Declares a record keyed by CTransBulkPositions_Id that holds a name, a Z position, an
 * aft-of-bulkhead flag, a connection length and a load breadth, and every property has its own
 * Is...Null and Set...Null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICBhdStingersRow
{
    /// <summary>
    /// ICCorrugationsRow uses the same key name, so both kinds of record can carry the same
    /// CTransBulkPositions_Id value.
    /// </summary>
    int CTransBulkPositions_Id { get; set; }
    
    string mName { get; set; }
    
    double mZPosition { get; set; }
    
    bool mIsAftOfBlkh { get; set; }
    
    double mConnectionLength { get; set; }
    
    double mLoadBreadth { get; set; }
    
    public bool IsCTransBulkPositions_IdNull();
    
    public void SetCTransBulkPositions_IdNull();
    
    public bool IsmNameNull();
    
    public void SetmNameNull();
    
    public bool IsmZPositionNull();
    
    public void SetmZPositionNull();
    
    public bool IsmIsAftOfBlkhNull();
    
    public void SetmIsAftOfBlkhNull();
    
    public bool IsmConnectionLengthNull();
    
    public void SetmConnectionLengthNull();
    
    public bool IsmLoadBreadthNull();
    
    public void SetmLoadBreadthNull();
}
