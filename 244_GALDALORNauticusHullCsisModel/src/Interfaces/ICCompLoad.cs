/*
 * Declares a load record keyed by CCompLoad_Id and linked to a load condition by
 * CLoadCondition_Id. It holds name and id strings, mMOID, Cibs function and component codes, an
 * active flag, rule, analysis-type and data-version codes, and an rCompartment string. Many of
 * these identifying members share names with ICCompartment, and ICCompLoadAttr carries the same
 * CCompLoad_Id name.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCompLoad
{
    /// <summary>
    /// CCompLoad_Id is the only member here without null methods, whereas ICCompLoadAttr declares
    /// IsCCompLoad_IdNull and SetCCompLoad_IdNull for the same name.
    /// </summary>
    int CCompLoad_Id { get; set; }
    
    int CLoadCondition_Id { get; set; }
    
    string mName { get; set; }
    
    string mId { get; set; }
    
    string mMOID { get; set; }
    
    string mCibsFunctionCode { get; set; }
    
    string mCibsComponentCode { get; set; }
    
    /// <summary>
    /// mIsActive is a bool with its own null pair, so a caller can find it true, false or marked
    /// null.
    /// </summary>
    bool mIsActive { get; set; }
    
    int mRuleCode { get; set; }
    
    string rCompartment { get; set; }
    
    string C_OID { get; set; }
    
    int mAnalysisType { get; set; }
    
    int mDataVersion { get; set; }
    
    string mMemberInfoTag { get; set; }
    
    public bool IsCLoadCondition_IdNull();
    
    public void SetCLoadCondition_IdNull();
    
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
    
    public bool IsmIsActiveNull();
    
    public void SetmIsActiveNull();
    
    public bool IsmRuleCodeNull();
    
    public void SetmRuleCodeNull();
    
    public bool IsrCompartmentNull();
    
    public void SetrCompartmentNull();
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
    
    public bool IsmAnalysisTypeNull();
    
    public void SetmAnalysisTypeNull();
    
    public bool IsmDataVersionNull();
    
    public void SetmDataVersionNull();
    
    public bool IsmMemberInfoTagNull();
    
    public void SetmMemberInfoTagNull();
}
