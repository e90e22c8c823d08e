/*
 * Holds a vessel's class notation settings as one flat record. It has ten offshore flags and
 * integer codes for HSLC, tanker, bulk carrier, ice, service and three Icm values. It also has
 * cargo density and grab inputs, rule register notations, ballast and cylindrical cargo area
 * texts, steel coil loading data, torsional moment and 20 ft container inputs. Every member except
 * mShipID has an Is/Set null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICVesselClassNotationsAttr
	{
		string mShipID { get; set; }
		bool mOffshoreShip { get; set; }
		bool mOffshoreDrilling { get; set; }
		bool mOffshoreProduction { get; set; }
		bool mOffshoreStorage { get; set; }
		bool mOffshoreOffloading { get; set; }
		bool mOffshoreWell { get; set; }
		bool mOffshoreFire { get; set; }
		bool mOffshoreSupport { get; set; }
		bool mOffshoreCrane { get; set; }
		bool mOffshoreAccomodation { get; set; }
		/// <summary>
		/// mHSLC, mTanker and mBulkCarrier are integers rather than flags, while mOre, mBarge and
		/// mContainer beside them are bools.
		/// </summary>
		int mHSLC { get; set; }
		int mTanker { get; set; }
		int mBulkCarrier { get; set; }
		bool mOre { get; set; }
		bool mBarge { get; set; }
		int mIceCode { get; set; }
		bool mContainer { get; set; }
		int mServiceCode { get; set; }
		int mHSLCServiceCode { get; set; }
		bool mSupply { get; set; }
		bool mTug { get; set; }
		int mIcmBT { get; set; }
		int mIcmCT { get; set; }
		int mIcmCH { get; set; }
		bool mLargeDeckOpenings { get; set; }
		bool mCBLessThan07 { get; set; }
		int mES { get; set; }
		/// <summary>
		/// Nothing ties mMaxCargoDensity to mUseMaxCargoDensity, so a density can be set while the
		/// flag is false. A caller that reads the density alone ignores the flag.
		/// </summary>
		double mMaxCargoDensity { get; set; }
		bool mUseMaxCargoDensity { get; set; }
		bool mNoMP { get; set; }
		/// <summary>
		/// mEmptyHolds is text, and mEmptyHoldsOpt is a separate flag beside it.
		/// </summary>
		string mEmptyHolds { get; set; }
		bool mEmptyHoldsOpt { get; set; }
		bool mRuleRegisterNotHL { get; set; }
		/// <summary>
		/// mRuleRegisterNotRO is a double, unlike the bool flags around it, so it carries a value
		/// rather than an on/off setting.
		/// </summary>
		double mRuleRegisterNotRO { get; set; }
		bool mRuleRegisterNotGND { get; set; }
		bool mRuleRegisterNotIBPLUS { get; set; }
		bool mRuleRegisterNotPWDK { get; set; }
		int mRuleCategory { get; set; }
		bool mEnhServiceProgram { get; set; }
		double mGrabWeight { get; set; }
		string C_OID { get; set; }
		/// <summary>
		/// The ballast-hold and cylindrical cargo area fields are strings; the interface places no
		/// structure on their contents.
		/// </summary>
		string mWaterBallastHoldsHarbour { get; set; }
		string mWaterBallastHoldsSea { get; set; }
		string mCylindricalCargoAreaAft { get; set; }
		string mCylindricalCargoAreaFwd { get; set; }
		int mGrabLoadingIBx { get; set; }
		/// <summary>
		/// In the steel coil group, the names carry units for length, diameter and distance (mm)
		/// and for mass (tonn). mSteelCoilBreadthOfDunnage has no unit suffix. The interface does
		/// not require the other coil fields to be set when mSteelCoilLoadActive is false.
		/// </summary>
		int mSteelCoilNumTiers { get; set; }
		int mSteelCoilNumDunnages { get; set; }
		double mSteelCoilLength_mm { get; set; }
		double mSteelCoilDiameter_mm { get; set; }
		double mSteelCoilMass_tonn { get; set; }
		int mSteelCoilKeyLoc { get; set; }
		double mSteelCoilLlpDistOuterDunnages_mm { get; set; }
		bool mSteelCoilLoadActive { get; set; }
		double mSteelCoilBreadthOfDunnage { get; set; }
		bool mSteelCoilArrBetweenFloors { get; set; }
		double mDistanceAPfwdERBhd { get; set; }
		/// <summary>
		/// mMaxStaticTorsionalMomentInput is an int next to the double mMaxStaticTorsionalMoment;
		/// the interface states no relation between them.
		/// </summary>
		int mMaxStaticTorsionalMomentInput { get; set; }
		double mMaxStaticTorsionalMoment { get; set; }
		int mMaxNumberOf20ftContainers { get; set; }
		double mMassOf20ftContainer { get; set; }

		/// <summary>
		/// Each Is...Null method reports whether its member is unset, and each Set...Null marks it
		/// so. Because most members are bools, ints or doubles, their getters cannot express
		/// absence. An unset flag or number therefore looks like false or zero until the Is method
		/// is checked.
		/// </summary>
		bool IsmOffshoreShipNull();
		void SetmOffshoreShipNull();
		bool IsmOffshoreDrillingNull();
		void SetmOffshoreDrillingNull();
		bool IsmOffshoreProductionNull();
		void SetmOffshoreProductionNull();
		bool IsmOffshoreStorageNull();
		void SetmOffshoreStorageNull();
		bool IsmOffshoreOffloadingNull();
		void SetmOffshoreOffloadingNull();
		bool IsmOffshoreWellNull();
		void SetmOffshoreWellNull();
		bool IsmOffshoreFireNull();
		void SetmOffshoreFireNull();
		bool IsmOffshoreSupportNull();
		void SetmOffshoreSupportNull();
		bool IsmOffshoreCraneNull();
		void SetmOffshoreCraneNull();
		bool IsmOffshoreAccomodationNull();
		void SetmOffshoreAccomodationNull();
		bool IsmHSLCNull();
		void SetmHSLCNull();
		bool IsmTankerNull();
		void SetmTankerNull();
		bool IsmBulkCarrierNull();
		void SetmBulkCarrierNull();
		bool IsmOreNull();
		void SetmOreNull();
		bool IsmBargeNull();
		void SetmBargeNull();
		bool IsmIceCodeNull();
		void SetmIceCodeNull();
		bool IsmContainerNull();
		void SetmContainerNull();
		bool IsmServiceCodeNull();
		void SetmServiceCodeNull();
		bool IsmHSLCServiceCodeNull();
		void SetmHSLCServiceCodeNull();
		bool IsmSupplyNull();
		void SetmSupplyNull();
		bool IsmTugNull();
		void SetmTugNull();
		bool IsmIcmBTNull();
		void SetmIcmBTNull();
		bool IsmIcmCTNull();
		void SetmIcmCTNull();
		bool IsmIcmCHNull();
		void SetmIcmCHNull();
		bool IsmLargeDeckOpeningsNull();
		void SetmLargeDeckOpeningsNull();
		bool IsmCBLessThan07Null();
		void SetmCBLessThan07Null();
		bool IsmESNull();
		void SetmESNull();
		bool IsmMaxCargoDensityNull();
		void SetmMaxCargoDensityNull();
		bool IsmUseMaxCargoDensityNull();
		void SetmUseMaxCargoDensityNull();
		bool IsmNoMPNull();
		void SetmNoMPNull();
		bool IsmEmptyHoldsNull();
		void SetmEmptyHoldsNull();
		bool IsmEmptyHoldsOptNull();
		void SetmEmptyHoldsOptNull();
		bool IsmRuleRegisterNotHLNull();
		void SetmRuleRegisterNotHLNull();
		bool IsmRuleRegisterNotRONull();
		void SetmRuleRegisterNotRONull();
		bool IsmRuleRegisterNotGNDNull();
		void SetmRuleRegisterNotGNDNull();
		bool IsmRuleRegisterNotIBPLUSNull();
		void SetmRuleRegisterNotIBPLUSNull();
		bool IsmRuleRegisterNotPWDKNull();
		void SetmRuleRegisterNotPWDKNull();
		bool IsmRuleCategoryNull();
		void SetmRuleCategoryNull();
		bool IsmEnhServiceProgramNull();
		void SetmEnhServiceProgramNull();
		bool IsmGrabWeightNull();
		void SetmGrabWeightNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
		bool IsmWaterBallastHoldsHarbourNull();
		void SetmWaterBallastHoldsHarbourNull();
		bool IsmWaterBallastHoldsSeaNull();
		void SetmWaterBallastHoldsSeaNull();
		bool IsmCylindricalCargoAreaAftNull();
		void SetmCylindricalCargoAreaAftNull();
		bool IsmCylindricalCargoAreaFwdNull();
		void SetmCylindricalCargoAreaFwdNull();
		bool IsmGrabLoadingIBxNull();
		void SetmGrabLoadingIBxNull();
		bool IsmSteelCoilNumTiersNull();
		void SetmSteelCoilNumTiersNull();
		bool IsmSteelCoilNumDunnagesNull();
		void SetmSteelCoilNumDunnagesNull();
		bool IsmSteelCoilLength_mmNull();
		void SetmSteelCoilLength_mmNull();
		bool IsmSteelCoilDiameter_mmNull();
		void SetmSteelCoilDiameter_mmNull();
		bool IsmSteelCoilMass_tonnNull();
		void SetmSteelCoilMass_tonnNull();
		bool IsmSteelCoilKeyLocNull();
		void SetmSteelCoilKeyLocNull();
		bool IsmSteelCoilLlpDistOuterDunnages_mmNull();
		void SetmSteelCoilLlpDistOuterDunnages_mmNull();
		bool IsmSteelCoilLoadActiveNull();
		void SetmSteelCoilLoadActiveNull();
		bool IsmSteelCoilBreadthOfDunnageNull();
		void SetmSteelCoilBreadthOfDunnageNull();
		bool IsmSteelCoilArrBetweenFloorsNull();
		void SetmSteelCoilArrBetweenFloorsNull();
		bool IsmDistanceAPfwdERBhdNull();
		void SetmDistanceAPfwdERBhdNull();
		bool IsmMaxStaticTorsionalMomentInputNull();
		void SetmMaxStaticTorsionalMomentInputNull();
		bool IsmMaxStaticTorsionalMomentNull();
		void SetmMaxStaticTorsionalMomentNull();
		bool IsmMaxNumberOf20ftContainersNull();
		void SetmMaxNumberOf20ftContainersNull();
		bool IsmMassOf20ftContainerNull();
		void SetmMassOf20ftContainerNull();
	}
}
