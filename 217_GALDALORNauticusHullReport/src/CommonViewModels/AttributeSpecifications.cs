/*
 * Holds the names of compartment attributes as string constants, each spelled exactly like its
 * identifier, plus a lookup of the attributes to show disabled for a compartment.
 * DisabledAttributesOf never consults the constants and always returns a fresh empty list.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels
{
    /// <summary>
    /// The names of the compartment attributes the report tables can show as disabled (the attribute
    /// columns of the compartment data, e.g. "mHeel"), and the list of a compartment's disabled ones.
    /// The compartment data set of this tree (244) keeps no per-attribute disabled list, so
    /// DisabledAttributesOf gives an empty list: every attribute is shown.
    /// </summary>
    public static class AttributeSpecifications
    {
        /// <summary>
        /// The constants are kept in ordinal order, with capitals before lower case, so mBBox…
        /// precedes mBallast…; keep that order, and keep each value identical to its identifier as
        /// every entry here is.
        /// </summary>
        public const string mBBoxMaxX = "mBBoxMaxX";
        public const string mBBoxMaxY = "mBBoxMaxY";
        public const string mBBoxMaxZ = "mBBoxMaxZ";
        public const string mBBoxMinX = "mBBoxMinX";
        public const string mBBoxMinY = "mBBoxMinY";
        public const string mBBoxMinZ = "mBBoxMinZ";
        public const string mBallastWaterExchange = "mBallastWaterExchange";
        public const string mBreadthOfHatch = "mBreadthOfHatch";
        public const string mBulkCargo = "mBulkCargo";
        /// <summary>
        /// mCompXcog, mCompYcog and mCompZcog are one name per axis, like the bounding box values
        /// above, so each must be named on its own.
        /// </summary>
        public const string mCompXcog = "mCompXcog";
        public const string mCompYcog = "mCompYcog";
        public const string mCompZcog = "mCompZcog";
        public const string mContainerBays = "mContainerBays";
        public const string mCorrosionAddition = "mCorrosionAddition";
        public const string mDamageHeight = "mDamageHeight";
        public const string mDensitySloshing = "mDensitySloshing";
        public const string mDistanceBetweenFloors = "mDistanceBetweenFloors";
        public const string mDpDyn = "mDpDyn";
        public const string mFillingHeightSloshing = "mFillingHeightSloshing";
        public const string mHeatingCoil = "mHeatingCoil";
        public const string mHeel = "mHeel";
        public const string mHoldNo = "mHoldNo";
        public const string mHopperTankGeometry = "mHopperTankGeometry";
        public const string mInboardVol = "mInboardVol";
        public const string mIsCellular = "mIsCellular";
        public const string mIsTankEmptyingOverpressure = "mIsTankEmptyingOverpressure";
        public const string mLengthOfHatch = "mLengthOfHatch";
        public const string mLowerStoolVolume = "mLowerStoolVolume";
        public const string mMaxOverflowHeight = "mMaxOverflowHeight";
        public const string mMeanBreadthOfCargoHold = "mMeanBreadthOfCargoHold";
        public const string mMeanSpanTransversePSM = "mMeanSpanTransversePSM";
        public const string mMh = "mMh";
        public const string mMhd = "mMhd";
        public const string mMidLengthB = "mMidLengthB";
        public const string mNetMomentOfInertiaPSM = "mNetMomentOfInertiaPSM";
        public const string mNetShearAreaTransversePSM = "mNetShearAreaTransversePSM";
        public const string mNetShearAreaWashBulkhead = "mNetShearAreaWashBulkhead";
        public const string mNoBoundaryToSea = "mNoBoundaryToSea";
        public const string mNumberOfFloors = "mNumberOfFloors";
        public const string mNumberOfLongitudinalGirders = "mNumberOfLongitudinalGirders";
        public const string mNumberOfWashBulkheads = "mNumberOfWashBulkheads";
        public const string mOverPressurePO = "mOverPressurePO";
        public const string mOverpressureFlowThroughBWE = "mOverpressureFlowThroughBWE";
        public const string mP0TankEmptyingOverpressure = "mP0TankEmptyingOverpressure";
        public const string mPressureValveFitted = "mPressureValveFitted";
        public const string mPrismaticHold = "mPrismaticHold";
        public const string mSeaChestBlowOutPress = "mSeaChestBlowOutPress";
        public const string mSloshingBreadth = "mSloshingBreadth";
        public const string mSloshingDataLngWashBhds = "mSloshingDataLngWashBhds";
        public const string mSloshingDataTrvWashBhds = "mSloshingDataTrvWashBhds";
        public const string mSloshingDataTrvWashBhdsHSLC = "mSloshingDataTrvWashBhdsHSLC";
        public const string mSloshingLength = "mSloshingLength";
        public const string mTankLength = "mTankLength";
        /// <summary>
        /// mTestHeight and mTestHeightUserInp are distinct strings; naming one does not cover the
        /// other.
        /// </summary>
        public const string mTestHeight = "mTestHeight";
        public const string mTestHeightUserInp = "mTestHeightUserInp";
        /// <summary>
        /// The four mTmax/mTmin names differ only in their suffixes, and each is a separate
        /// attribute string.
        /// </summary>
        public const string mTmaxEmptyHar = "mTmaxEmptyHar";
        public const string mTmaxEmptySea = "mTmaxEmptySea";
        public const string mTminFullHar = "mTminFullHar";
        public const string mTminFullSea = "mTminFullSea";
        public const string mTopOfAirPipe = "mTopOfAirPipe";
        public const string mTopOfHatch = "mTopOfHatch";
        public const string mTopWingTankGeometry = "mTopWingTankGeometry";
        public const string mTransverseWashBulkheads = "mTransverseWashBulkheads";
        public const string mUseMaxPointHeel = "mUseMaxPointHeel";
        public const string mVesselArea = "mVesselArea";
        public const string mVolume = "mVolume";

        /// <summary>
        /// The attributes of the compartment that the report shows as disabled. Always a new empty
        /// list here (see the class summary).
        /// </summary>
        public static List<string> DisabledAttributesOf(CompAndLoadsDS.CCompartment compartment)
        {
            // A new list on every call, so a caller may add to or clear the result without
            // affecting other callers; a null compartment also yields an empty list.
            return new List<string>();
        }
    }
}
