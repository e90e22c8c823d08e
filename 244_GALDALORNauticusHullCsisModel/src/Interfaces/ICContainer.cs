/*
 * Declares a container record with height, length, stack and tier numbers and with separate aft
 * and forward values: weights, Zcog heights, relevance flags and the members named Fx, Fy, Fz, Fzl
 * and Fzt. It also holds a Y and Z span, a sort value and stack and tier names. It declares no id
 * of its own, only CContainerArr_Id, the key name of ICContainerArr, and every property has an
 * Is...Null and Set...Null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICContainer
{
    int CContainerArr_Id { get; set; }
    
    string C_OID { get; set; }
    
    /// <summary>
    /// mHeight, mLength, mStack and mTier are ints, while weights and positions are doubles;
    /// mStackName and mTierName are separate strings that the interface does not tie to mStack or
    /// mTier.
    /// </summary>
    int mHeight { get; set; }
    
    int mLength { get; set; }
    
    int mStack { get; set; }
    
    int mTier { get; set; }
    
    /// <summary>
    /// Aft and Fwd members come in pairs (weight, Zcog, relevance, Fx, Fy, Fz, Fzl, Fzt), and each
    /// half is nullable on its own, so one side can be set while the other is null.
    /// </summary>
    double mWeightAftContainer { get; set; }
    
    double mWeightFwdContainer { get; set; }
    
    double mZcogAft { get; set; }
    
    double mZcogFwd { get; set; }
    
    /// <summary>
    /// mMinY/mMaxY and mMinZ/mMaxZ give ranges in Y and Z only; no X range is declared here, and
    /// nothing requires the minimum to be no greater than the maximum.
    /// </summary>
    double mMinY { get; set; }
    
    double mMaxY { get; set; }
    
    double mMinZ { get; set; }
    
    double mMaxZ { get; set; }
    
    /// <summary>
    /// Each relevance flag is a nullable bool kept apart from the weight beside it, and the
    /// interface links neither to the other, so a weight can be set while its flag is false or
    /// null.
    /// </summary>
    bool mAftContainerRelevant { get; set; }
    
    bool mFwdContainerRelevant { get; set; }
    
    /// <summary>
    /// mSortValue is an int, and the interface states no ordering rule for it.
    /// </summary>
    int mSortValue { get; set; }
    
    double mFxAft { get; set; }
    
    double mFxFwd { get; set; }
    
    double mFyAft { get; set; }
    
    double mFyFwd { get; set; }
    
    double mFzAft { get; set; }
    
    double mFzFwd { get; set; }
    
    string mStackName { get; set; }
    
    double mFzlFwd { get; set; }
    
    double mFzlAft { get; set; }
    
    string mTierName { get; set; }
    
    double mFztFwd { get; set; }
    
    double mFztAft { get; set; }
    
    public bool IsCContainerArr_IdNull();
    
    public void SetCContainerArr_IdNull();
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
    
    public bool IsmHeightNull();
    
    public void SetmHeightNull();
    
    public bool IsmLengthNull();
    
    public void SetmLengthNull();
    
    public bool IsmStackNull();
    
    public void SetmStackNull();
    
    public bool IsmTierNull();
    
    public void SetmTierNull();
    
    public bool IsmWeightAftContainerNull();
    
    public void SetmWeightAftContainerNull();
    
    public bool IsmWeightFwdContainerNull();
    
    public void SetmWeightFwdContainerNull();
    
    public bool IsmZcogAftNull();
    
    public void SetmZcogAftNull();
    
    public bool IsmZcogFwdNull();
    
    public void SetmZcogFwdNull();
    
    public bool IsmMinYNull();
    
    public void SetmMinYNull();
    
    public bool IsmMaxYNull();
    
    public void SetmMaxYNull();
    
    public bool IsmMinZNull();
    
    public void SetmMinZNull();
    
    public bool IsmMaxZNull();
    
    public void SetmMaxZNull();
    
    public bool IsmAftContainerRelevantNull();
    
    public void SetmAftContainerRelevantNull();
    
    public bool IsmFwdContainerRelevantNull();
    
    public void SetmFwdContainerRelevantNull();
    
    public bool IsmSortValueNull();
    
    public void SetmSortValueNull();
    
    public bool IsmFxAftNull();
    
    public void SetmFxAftNull();
    
    public bool IsmFxFwdNull();
    
    public void SetmFxFwdNull();
    
    public bool IsmFyAftNull();
    
    public void SetmFyAftNull();
    
    public bool IsmFyFwdNull();
    
    public void SetmFyFwdNull();
    
    public bool IsmFzAftNull();
    
    public void SetmFzAftNull();
    
    public bool IsmFzFwdNull();
    
    public void SetmFzFwdNull();
    
    public bool IsmStackNameNull();
    
    public void SetmStackNameNull();
    
    public bool IsmFzlFwdNull();
    
    public void SetmFzlFwdNull();
    
    public bool IsmFzlAftNull();
    
    public void SetmFzlAftNull();
    
    public bool IsmTierNameNull();
    
    public void SetmTierNameNull();
    
    public bool IsmFztFwdNull();
    
    public void SetmFztFwdNull();
    
    public bool IsmFztAftNull();
    
    public void SetmFztAftNull();
}
