
#region Using directives
using System;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using Ship = GALDALOR.Nauticus.Hull.Model.Ship;
using System.Linq;
using static GALDALOR.ShipRules.Common.CommonCommand_PrescriptiveLoads;
#endregion

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads: CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Tells whether the class notation lists specific empty holds. Several applicability rules
        /// below switch on this.
        /// </summary>
        private bool AreEmptyHoldsSpecified()
        {
            // A missing ship, ship data or notations row means no empty holds are specified, not
            // an error.
            if (_csisShip is null || _csisShip.ShipData is null || _csisShip.ShipData.CVesselClassNotationsAttr is null)
                return false;

            // Both columns are checked for null before they are read, because a typed DataSet row
            // throws when a null column is accessed.
            if (_csisShip.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsOptNull())
            {
                return false;
            }
            else if (_csisShip.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsNull())
            {
                return false;
            }
            // Empty holds count as specified only when the option flag is true and the holds
            // string is not empty. Either condition alone returns false.
            return _csisShip.ShipData.CVesselClassNotationsAttr.mEmptyHoldsOpt && _csisShip.ShipData.CVesselClassNotationsAttr.mEmptyHolds != "";
        }

        /// <summary>
        /// Hold filling conditions are only applicable for dry bulk cargo vessels.
        /// </summary>
        /// <returns>True if hold filling conditions are applicable, false otherwise.</returns>
        public bool IsHoldFillingOptionApplicable()
        {
            if (!ShipHM.ApplicableRules.IsDryCargo)
                return false;

            // With no empty holds listed, the grab notations need a maximum bulk cargo density of
            // at least 1. The density is only looked up after the first two conditions pass.
            if (ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkCGrabCF
                && !AreEmptyHoldsSpecified()
                && GetMaxBulkCargoDensity() >= 1)
                return true;

            if (ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkGrabCF
                && !AreEmptyHoldsSpecified()
                && GetMaxBulkCargoDensity() >= 1)
                return true;

            // With empty holds listed, the grab notations apply whatever the cargo density is.
            if (ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkCGrabCF
                && AreEmptyHoldsSpecified())
                return true;

            if (ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkGrabCF
                && AreEmptyHoldsSpecified())
                return true;

            // For these notations and for BCC, hold filling applies with no further condition.
            if (ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkC
                || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkCF
                || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkF
                || ShipHM.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.BCC)
                return true;

            // BCLIQ vessels are included whatever their strength notation is.
            if (ShipHM.ApplicableRules.IsBCLIQ)
                return true;

            return false;
        }

        /// <summary>
        /// Alternate hold loads are only applicable for dry bulk cargo vessels with certain dry cargo strength notations.
        /// </summary>
        /// <returns>True if alternate hold loads are applicable, false otherwise.</returns>
        public bool IsAlternateConditionApplicable(ConditionTypeEnum conditionType)
        {
            if (!ShipHM.ApplicableRules.IsDryCargo)
                return false;

            bool result = false;
            // Each condition type has its own set of notations. BulkCF, for example, qualifies for
            // none of these three, while BulkCF_ATC qualifies only for PSpaceBCI.
            if (conditionType == ConditionTypeEnum.MinGMForBC_ABLX
                || conditionType == ConditionTypeEnum.MinGMForBC_ABLXLCC)
            {
                // BCC is tested on the dry cargo notation rather than the strength notation, and
                // it needs empty holds listed.
                result = ((ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkCGrabCF
                && AreEmptyHoldsSpecified())
                || (ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkGrabCF
                && AreEmptyHoldsSpecified())
                || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkC
                || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkF
                || (ShipHM.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.BCC && AreEmptyHoldsSpecified()));
            }
            else if (conditionType == ConditionTypeEnum.HighStabilityGrain)
            {
                result = ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkC
                    || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkF
                    || (ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkGrabCF && AreEmptyHoldsSpecified());
            }
            else if (conditionType == ConditionTypeEnum.PSpaceBCI)
            {
                result = ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkC
                    || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkF
                    || (ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkGrabCF && AreEmptyHoldsSpecified())
                    || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkCF_ATC;
            }
            // Any condition type not handled above stays false.
            return result;
        }

        /// <summary>
        /// Flooded transverse bulkhead loads are only applicable for dry bulk cargo vessels with certain dry cargo strength notations.
        /// </summary>
        public bool IsFloodedTransverseBulkheadLoadsApplicable()
        {
            // The ATC variants count here, unlike in most of the checks above. BulkCGrabCF does
            // not count here.
            return ShipHM.ApplicableRules.IsDryCargo && (ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkC
                || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkCF
                || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkF
                || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkGrabCF
                || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkC_ATC
                || ShipHM.ApplicableRules.DryCargoStrengthEnum == DryCargoStrengthNotations.Types.BulkCF_ATC);
        }

        /// <summary>
        /// Creates a new wheel load and associates it with the given load condition.
        /// </summary>
        /// <param name="loadingCondition">The load condition to associate the wheel load with.</param>
        /// <returns>The new wheel load row.</returns>
        public CompAndLoadsDS.CWheelLoadRow CreateWheelLoad(CompAndLoadsDS.CLoadCondition loadingCondition)
        {
            // A null condition gives null and creates no row.
            if (loadingCondition is null)
                return null;

            // C_OID is turned into a Guid, so a value that is not in Guid format throws here.
            CompAndLoadsDS.CWheelLoadRow wheelLoad = csisCompAndLoadsDSF.CreateWheelLoad(_csisDSCompAndLoads, new Guid(loadingCondition.C_OID));
            // The row is filled with defaults only when the factory returned one. A null result is
            // passed on to the caller.
            if (wheelLoad is not null)
            {
                // Defaults for a new wheel load: two load areas per axle and two wheels in a
                // group, not a cargo handling vehicle, not harbour only, and no application areas
                // yet.
                wheelLoad.mName = "New wheel load";
                wheelLoad.mLoadAreasPerAxle = 2;
                wheelLoad.mWheelsInGroup = 2;
                wheelLoad.mCargoHandelingVehicle = false;
                wheelLoad.mApplicationAreasStr = "<none>";
                wheelLoad.mMovingDirection = 1;
                wheelLoad.mHarbourOnly = false;
            }
            return wheelLoad;
        }

        /// <summary>
        /// Creates wheel load application areas and associates them with the given wheel load area.
        /// </summary>
        /// <param name="wheelLoad">The wheel load area to associate with the wheel load application areas.</param>
        /// <returns>The new load application areas row.</returns>
        public CompAndLoadsDS.CWheelLoadApplicationAreaRow CreateWheelLoadApplicationArea(CompAndLoadsDS.CWheelLoadRow wheelLoad)
        {

            // A null wheel load gives null and creates no row.
            if (wheelLoad is null)
                return null;

            // The factory links the new area to the given wheel load.
            CompAndLoadsDS.CWheelLoadApplicationAreaRow newApplicationArea = csisCompAndLoadsDSF.CreateWheelLoadApplicationArea(_csisDSCompAndLoads, wheelLoad);
            if (newApplicationArea is not null)
            {
                // A new area starts with a computed load area, not a user-specified one, and with
                // rigidly supported stiffeners.
                newApplicationArea.mUserSpecifiedLoadArea = false;
                newApplicationArea.mRigidlySupportedStiffeners = true;
            }
            return newApplicationArea;
        }

        /// <summary>
        /// Updates all slave load conditions if a master load condition is changed.
        /// </summary>
        /// <param name="lc">The load condition that is changed.</param>
        /// <param name="condition">The new condition of the load condition.</param>
        public void OnConditionChanged(CompAndLoadsDS.CLoadCondition lc, int condition)
        {
            // lc must not be null. Only its direct slaves are updated here, and a condition with
            // no slaves does nothing.
            var conditions = LoadConditionDSF.GetSlaveLoadingConditions(_csisDSCompAndLoads.CLoadConditionTable, lc.C_OID);

            foreach( CompAndLoadsDS.CLoadCondition c in conditions)
            {
                c.mLoadingType = condition;
            }
        }

        /// <summary>
        /// Updates all slave load conditions if a master load condition is changed.
        /// </summary>
        /// <param name="lc">The load condition that is changed.</param>
        /// <param name="draught">The new draught of the load condition.</param>
        public void OnDraughtChanged(CompAndLoadsDS.CLoadCondition lc, double draught)
        {
            // The slaves get the same draught at aft and forward, so they end up at even keel
            // whatever trim the master has.
            var conditions = LoadConditionDSF.GetSlaveLoadingConditions(_csisDSCompAndLoads.CLoadConditionTable, lc.C_OID);

            foreach (CompAndLoadsDS.CLoadCondition c in conditions)
            {
                c.mTAft = draught;
                c.mTForward = draught;
            }
        }

        /// <summary>
        /// Updates all slave load conditions if a master load condition is changed.
        /// </summary>
        /// <param name="lc">The load condition that is changed.</param>
        /// <param name="kr">The new roll radius of gyration of the load condition.</param>
        public void OnkrChanged(CompAndLoadsDS.CLoadCondition lc, double kr)
        {
            // Only the roll radius of gyration is copied. The other fields of the slaves are left
            // unchanged.
            var conditions = LoadConditionDSF.GetSlaveLoadingConditions(_csisDSCompAndLoads.CLoadConditionTable, lc.C_OID);

            foreach (CompAndLoadsDS.CLoadCondition c in conditions)
            {
                c.mRollRadiusOfGyration  = kr;
            }
        }

        /// <summary>
        /// Updates all slave load conditions if a master load condition is changed.
        /// </summary>
        /// <param name="lc">The load condition that is changed.</param>
        /// <param name="GM">The new GM of the load condition.</param>
        public void OnGMChanged(CompAndLoadsDS.CLoadCondition lc, double GM)
        {
            // Only GM is copied. The other fields of the slaves are left unchanged.
            var conditions = LoadConditionDSF.GetSlaveLoadingConditions(_csisDSCompAndLoads.CLoadConditionTable, lc.C_OID);

            foreach (CompAndLoadsDS.CLoadCondition c in conditions)
            {
                c.mGM = GM;
            }
        }

        /// <summary>
        /// Update the mFatigueYearsAtSea of all existing SHIP_FATIGUE conditions based
        /// on the mOperationTotTime and mTransitTotTime of their master ballast conditions.
        /// </summary>
        public void UpdateFatigueYearsAtSea()
        {
            // Limits the common update to SHIP_FATIGUE conditions.
            UpdateFatigueYearsAtSea(LoadConditionTypeEnum.SHIP_FATIGUE);
        }

        /// <summary>
        /// Obtain the fatigue conversion condition from the SHIP_FATIGUE conditions.
        /// </summary>
        /// <param name="checkLoadingConditions">Check conditions (for preload condition methods only)</param>
        public override bool GetConversion(bool checkLoadingConditions)
        {
            // Limits the common conversion lookup to SHIP_FATIGUE conditions.
            return GetConversion(checkLoadingConditions, LoadConditionTypeEnum.SHIP_FATIGUE);
        }

        /// <summary>
        /// Update the fraction of operation time messages for all SHIP_FATIGUE conditions.
        /// </summary>
        /// <param name="createMessages">If true messages are created, else not...</param>
        public void UpdateFatigueFractionOfOperationMessages(bool createMessages)
        {
            // Limits the common message update to SHIP_FATIGUE conditions.
            UpdateFatigueFractionOfOperationMessages(createMessages, LoadConditionTypeEnum.SHIP_FATIGUE);
        }

        /// <summary>
        /// Update messages with diagnosis information on total steel weight
        /// and tiers.
        /// </summary>
        public void UpdateSteelCoilTierMessage()
        {
            // The steel coil tier check runs on BULK_CARGO_HOLD conditions, not on the fatigue
            // type used by the methods around it.
            UpdateSteelCoilTierMessage(LoadConditionTypeEnum.BULK_CARGO_HOLD);
        }

        /// <summary>
        /// Checks the fatigue load conditions and generates messages if they have been
        /// modified from their default values.
        /// </summary>
        /// <param name="createMessage">Flag to indicate whether to create a message for unreviewed fatigue conditions.</param>
        public void UpdateFatiguePastOperationLoadingConditionsMessage(bool createMessage)
        {
            // Limits the common check to SHIP_FATIGUE conditions.
            UpdateFatiguePastOperationLoadingConditionsMessage(createMessage, LoadConditionTypeEnum.SHIP_FATIGUE);
        }

        /// <summary>
        /// Sets the environmental factor fe of all SHIP_FATIGUE conditions to the default value
        /// for their loading type.
        /// </summary>
        /// <param name="giveUserWarning">True if an existing value differed from the default and was replaced.</param>
        public void SetDefault_fe_factors(out bool giveUserWarning)
        {
            // Stays false unless at least one non-null fe was replaced.
            giveUserWarning = false;
            foreach (CompAndLoadsDS.CLoadCondition lc in _csisDSCompAndLoads.CLoadConditionTable)
            {
                // Rows that are deleted or detached are skipped because a typed DataSet throws
                // when the fields of a deleted row are read. Only live rows get their fe reset.
                if (lc.RowState != System.Data.DataRowState.Detached && lc.RowState != System.Data.DataRowState.Deleted)
                {
                    // The type and loading type are tested for null before the casts below, since
                    // reading a null typed column throws. Rows where either is null keep their fe
                    // as it is.
                    if (!lc.IsmTypeNull()
                        && LoadConditionTypeEnum.SHIP_FATIGUE == (LoadConditionTypeEnum)lc.mType
                        && !lc.IsmLoadingTypeNull())
                    {
                        // The stored integer is read as a loading type, and the default fe is
                        // chosen per loading type.
                        var conditionType = (LoadingTypeEnum)lc.mLoadingType;
                        double defaultfe_Value = GetDefaultEnvironmentalFactor(conditionType);

                        // An empty fe is filled in without raising the warning. Only a stored
                        // value that differs from the default sets giveUserWarning, so the caller
                        // warns only when a user's value is overwritten.
                        if (lc.IsmfeNull())
                        {
                            lc.mfe = defaultfe_Value;
                        }
                        else if (defaultfe_Value != lc.mfe)
                        {
                            giveUserWarning = true;
                            lc.mfe = defaultfe_Value;
                        }
                    }
                }
            }

            return;
        }


        /// <summary>
        /// Holds the motion accelerations and the pitch and roll angles together as one set of
        /// values.
        /// </summary>
        public class AccelerationsInterface
        {
            /// <summary>
            /// Acceleration in the surge direction of motion
            /// </summary>
            public double Surge { get; set; }

            /// <summary>
            /// Acceleration in the sway direction of motion
            /// </summary>
            public double Sway { get; set; }

            /// <summary>
            /// Acceleration in the heave direction of motion
            /// </summary>
            public double Heave { get; set; }

            /// <summary>
            /// Acceleration in the pitch direction of motion
            /// </summary>
            public double Pitch { get; set; }

            /// <summary>
            /// Acceleration in the roll direction of motion
            /// </summary>
            public double Roll { get; set; }

            /// <summary>
            /// Angle of rotation in the pitch direction of motion
            /// </summary>
            public double PitchAngle { get; set; }

            /// <summary>
            /// Angle of rotation in the roll direction of motion
            /// </summary>
            public double RollAngle { get; set; }
        }

        /// <summary>
        /// Holds a rule value and a user value for a dynamic pressure, together with an FpUls
        /// factor.
        /// </summary>
        public class DynamicPressureInterface
        {
            public double RuleValue { get; set; }
            public double UserValue { get; set; }
            public double FpUlsFactor { get; set; }
        }
    }
}
