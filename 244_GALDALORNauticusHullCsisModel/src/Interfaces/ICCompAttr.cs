/*
 * Declares per-compartment attributes keyed by CCompartment_Id: group and classification codes,
 * cargo and ballast flags, coating settings with a second group of Conv-suffixed values, and
 * sloshing and overpressure values. Most properties come with an Is...Null and Set...Null pair,
 * but several do not, and those can only ever be read as a plain value. C_OID and mMemberInfoTag
 * recur under the same names on ICBoundingBox, ICCompGeometryAttr, ICContainerBay and other
 * records here.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCompAttr
{
    int CCompartment_Id { get; set; }
    
    string mGroup { get; set; }
    
    string mGroupNo { get; set; }
    
    int mCategory { get; set; }
    
    int mCSRCompartmentType { get; set; }
    
    int mPosCode { get; set; }
    
    double mMh { get; set; }
    
    double mMhd { get; set; }
    
    /// <summary>
    /// mWaterBallast through mRestrictedFilling have no null methods, unlike mBallastWaterExchange
    /// and mHeatingCoil further down, so these six flags cannot be marked null through the
    /// interface and only ever read as true or false.
    /// </summary>
    bool mWaterBallast { get; set; }
    
    bool mOilCargo { get; set; }
    
    bool mLiquidCargo { get; set; }
    
    bool mHeavyLiquidCargo { get; set; }
    
    bool mBulkCargo { get; set; }
    
    bool mRestrictedFilling { get; set; }
    
    /// <summary>
    /// mCoating and mCoatingHeight are nullable independently, and nothing here ties them together,
    /// so a height can be set while the coating code is null; check each before use.
    /// </summary>
    int mCoating { get; set; }
    
    double mCoatingHeight { get; set; }
    
    bool mBallastWaterExchange { get; set; }
    
    bool mHeatingCoil { get; set; }
    
    double mCoatEnvUser { get; set; }
    
    double mCoatProtUser { get; set; }
    
    int mCoatEnvType { get; set; }
    
    int mCoatProtType { get; set; }
    
    string C_OID { get; set; }
    
    string mMemberInfoTag { get; set; }
    
    /// <summary>
    /// The Conv-suffixed members (mRecoatedAtConv, mCoatProtTypeConv, mCoatProtUserConv) parallel
    /// mCoatProtType and mCoatProtUser above, and each has its own null pair.
    /// </summary>
    bool mRecoatedAtConv { get; set; }
    
    int mCoatProtTypeConv { get; set; }
    
    double mCoatProtUserConv { get; set; }
    
    bool mPrismaticHold { get; set; }
    
    int mVesselArea { get; set; }
    
    double mFillingHeightSloshing { get; set; }
    
    /// <summary>
    /// mPressureValveFitted, mIsTankEmptyingOverpressure and mP0TankEmptyingOverpressure are the
    /// other members without null methods, so mP0TankEmptyingOverpressure, being a double, always
    /// reads as a number whatever the flag beside it holds.
    /// </summary>
    bool mPressureValveFitted { get; set; }
    
    double mDensitySloshing { get; set; }
    
    bool mIsTankEmptyingOverpressure { get; set; }
    
    double mP0TankEmptyingOverpressure { get; set; }
    
    public bool IsCCompartment_IdNull();
    
    public void SetCCompartment_IdNull();
    
    public bool IsmGroupNull();
    
    public void SetmGroupNull();
    
    public bool IsmGroupNoNull();
    
    public void SetmGroupNoNull();
    
    public bool IsmCategoryNull();
    
    public void SetmCategoryNull();
    
    public bool IsmCSRCompartmentTypeNull();
    
    public void SetmCSRCompartmentTypeNull();
    
    public bool IsmPosCodeNull();
    
    public void SetmPosCodeNull();
    
    public bool IsmMhNull();
    
    public void SetmMhNull();
    
    public bool IsmMhdNull();
    
    public void SetmMhdNull();
    
    public bool IsmCoatingNull();
    
    public void SetmCoatingNull();
    
    public bool IsmCoatingHeightNull();
    
    public void SetmCoatingHeightNull();
    
    public bool IsmBallastWaterExchangeNull();
    
    public void SetmBallastWaterExchangeNull();
    
    public bool IsmHeatingCoilNull();
    
    public void SetmHeatingCoilNull();
    
    public bool IsmCoatEnvUserNull();
    
    public void SetmCoatEnvUserNull();
    
    public bool IsmCoatProtUserNull();
    
    public void SetmCoatProtUserNull();
    
    public bool IsmCoatEnvTypeNull();
    
    public void SetmCoatEnvTypeNull();
    
    public bool IsmCoatProtTypeNull();
    
    public void SetmCoatProtTypeNull();
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
    
    public bool IsmMemberInfoTagNull();
    
    public void SetmMemberInfoTagNull();
    
    public bool IsmRecoatedAtConvNull();
    
    public void SetmRecoatedAtConvNull();
    
    public bool IsmCoatProtTypeConvNull();
    
    public void SetmCoatProtTypeConvNull();
    
    public bool IsmCoatProtUserConvNull();
    
    public void SetmCoatProtUserConvNull();
    
    public bool IsmPrismaticHoldNull();
    
    public void SetmPrismaticHoldNull();
    
    public bool IsmVesselAreaNull();
    
    public void SetmVesselAreaNull();
    
    public bool IsmFillingHeightSloshingNull();
    
    public void SetmFillingHeightSloshingNull();
    
    public bool IsmDensitySloshingNull();
    
    public void SetmDensitySloshingNull();
}
