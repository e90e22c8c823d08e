/*
 * Turns one compartment's model data into display strings for a report, and decides which report
 * tables a compartment should appear in. Report_DNVRV5CompartmentData wraps a
 * CsisDNVRV5CompartmentData. Most of its properties first ask the base class IsAttributeDisabled
 * about the matching AttributeSpecifications key and return _disabled if so. Otherwise they turn
 * booleans into "Yes"/"No" and round numbers away from zero to a fixed number of decimals,
 * formatted with the invariant culture. HasRelevantContent uses the same attribute checks to tell
 * whether a given table has anything to show. Report_HSLCCompartmentList walks a
 * HSLCCompartmentList, wraps each entry and keeps only those with relevant content, a live data
 * row and no parent compartment.
 */
using GALDALOR.Nauticus.Hull.Model;
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Linq;
using Func = System.Func<string, bool>;
using CsisDNVRV5CompartmentData = GALDALOR.Nauticus.Hull.Model.DNVRV5CompartmentData;

namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels
{
    /// <summary>
    /// Report view of a MELVENIX RV-C5 compartment. Every property returns display text, with "disabled"
    /// where the compartment's attribute for that value is disabled.
    /// </summary>
    public class Report_DNVRV5CompartmentData : Report_CompartmentData
    {
        /// <summary>
        /// Typed reference to the same object handed to the base constructor, so members of
        /// CsisDNVRV5CompartmentData can be read without casting.
        /// </summary>
        private readonly CsisDNVRV5CompartmentData _dNVRV5CompartmentData;

        /// <summary>
        /// The same instance goes to the base, so the attribute checks and these properties both
        /// work on this one compartment.
        /// </summary>
        public Report_DNVRV5CompartmentData(CsisDNVRV5CompartmentData dNVRV5CompartmentData) : base(dNVRV5CompartmentData)
        {
            _dNVRV5CompartmentData = dNVRV5CompartmentData;
        }

        #region Property

        #region Tank data

        /// <summary>
        /// This property has no attribute check, so it always yields "Yes" or "No", even where
        /// neighbouring values show _disabled.
        /// </summary>
        public string IsPressureValveApplicable => _dNVRV5CompartmentData.IsPressureValveApplicable ? "Yes" : "No";

        public string IsPressureValveEnabled => IsAttributeDisabled(AttributeSpecifications.mPressureValveFitted) ? _disabled : (_dNVRV5CompartmentData.IsPressureValveEnabled ? "Yes" : "No");

        public string IsTankDesignedForEmptyingWithAirOverpressure => IsAttributeDisabled(AttributeSpecifications.mIsTankEmptyingOverpressure) ? _disabled : (_dNVRV5CompartmentData.IsTankDesignedForEmptyingWithAirOverpressure ? "Yes" : "No");

        /// <summary>
        /// Rounding uses MidpointRounding.AwayFromZero before "F1" formatting, so a value of 0.25
        /// shows as "0.3" rather than the "0.2" that banker's rounding would give; the invariant
        /// culture keeps the decimal point a dot in every locale.
        /// </summary>
        public string P0_TanksDesignedForEmptyingWithAirOverpressure => IsAttributeDisabled(AttributeSpecifications.mP0TankEmptyingOverpressure) ? _disabled : Math.Round(_dNVRV5CompartmentData.P0_TanksDesignedForEmptyingWithAirOverpressure, 1, MidpointRounding.AwayFromZero).ToString("F1", CultureInfo.InvariantCulture);

        #endregion

        #region Sloshing data

        public string IsCompartmentBulkCargo => IsAttributeDisabled(AttributeSpecifications.mBulkCargo) ? _disabled : (_dNVRV5CompartmentData.IsCompartmentBulkCargo ? "Yes" : "No");

        /// <summary>
        /// Same pattern with three decimals: 1.0625 rounds away from zero to 1.063 and prints as
        /// "1.063".
        /// </summary>
        public string TestingLoadHeight => IsAttributeDisabled(AttributeSpecifications.mTestHeight) ? _disabled : Math.Round(_dNVRV5CompartmentData.TestingLoadHeight, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);

        /// <summary>
        /// This is the numeric user input, while TestingLoadHeightUserInpReport below passes the
        /// model's own text through; both are gated by the same mTestHeightUserInp attribute.
        /// </summary>
        public string TestingLoadHeightUserInp => IsAttributeDisabled(AttributeSpecifications.mTestHeightUserInp) ? _disabled : Math.Round(_dNVRV5CompartmentData.TestingLoadHeightUserInp, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);

        /// <summary>
        /// This has no attribute check, so it reports whether the user value is defined even when
        /// the user-input fields themselves show _disabled.
        /// </summary>
        public string IsmTestHeightUserInpDefined => _dNVRV5CompartmentData.IsmTestHeightUserInpDefined ? "Yes" : "No";

        public string TestingLoadHeightUserInpReport => IsAttributeDisabled(AttributeSpecifications.mTestHeightUserInp) ? _disabled : _dNVRV5CompartmentData.TestingLoadHeightUserInpReport;

        public string FillingHeightSloshing => IsAttributeDisabled(AttributeSpecifications.mFillingHeightSloshing) ? _disabled : Math.Round(_dNVRV5CompartmentData.FillingHeightSloshing, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);

        public string DensitySloshing => IsAttributeDisabled(AttributeSpecifications.mDensitySloshing) ? _disabled : Math.Round(_dNVRV5CompartmentData.DensitySloshing, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);

        /// <summary>
        /// This is always shown as a number with three decimals, because no attribute gates it.
        /// </summary>
        public string MaximumTankHeight => Math.Round(_dNVRV5CompartmentData.MaximumTankHeight, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);

        #endregion

        #region Bulk cargo hold data

        public string IsPrismaticCargoHold => IsAttributeDisabled(AttributeSpecifications.mPrismaticHold) ? _disabled : (_dNVRV5CompartmentData.IsPrismaticCargoHold ? "Yes" : "No");

        #endregion


        #region Geometry data

        /// <summary>
        /// HeelPointsAft, HeelPointsFwd and the combined HeelPoints all depend on the single mHeel
        /// attribute, so they are disabled together.
        /// </summary>
        public string HeelPointsAft => IsAttributeDisabled(AttributeSpecifications.mHeel) ? _disabled : _dNVRV5CompartmentData.HeelPointsAft;

        public string HeelPointsFwd => IsAttributeDisabled(AttributeSpecifications.mHeel) ? _disabled : _dNVRV5CompartmentData.HeelPointsFwd;

        /// <summary>
        /// The result joins aft and fwd text with " / ". For example, aft "a" and fwd "b" give "a /
        /// b".
        /// </summary>
        public string HeelPoints => IsAttributeDisabled(AttributeSpecifications.mHeel) ? _disabled : $"{_dNVRV5CompartmentData.HeelPointsAft} / {_dNVRV5CompartmentData.HeelPointsFwd}";

        #endregion

        #region Shear force correction - MELVENIX-RV-C5 Ch.3 Sec.3

        public string HopperTankGeometry => IsAttributeDisabled(AttributeSpecifications.mHopperTankGeometry) ? _disabled : _dNVRV5CompartmentData.HopperTankGeometry;
        public string TopWingTankGeometry => IsAttributeDisabled(AttributeSpecifications.mTopWingTankGeometry) ? _disabled : _dNVRV5CompartmentData.TopWingTankGeometry;
        /// <summary>
        /// Counts are formatted with the invariant culture as plain integers, with no rounding or
        /// fixed decimals.
        /// </summary>
        public string NumberOfFloors => IsAttributeDisabled(AttributeSpecifications.mNumberOfFloors) ? _disabled : _dNVRV5CompartmentData.NumberOfFloors.ToString(CultureInfo.InvariantCulture);
        public string NumberOfLongitudinalGirders => IsAttributeDisabled(AttributeSpecifications.mNumberOfLongitudinalGirders) ? _disabled : _dNVRV5CompartmentData.NumberOfLongitudinalGirders.ToString(CultureInfo.InvariantCulture);
        public string FloorSpacing => IsAttributeDisabled(AttributeSpecifications.mDistanceBetweenFloors) ? _disabled : Math.Round(_dNVRV5CompartmentData.FloorSpacing, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);
        public string NumberOfWashBulkheads => IsAttributeDisabled(AttributeSpecifications.mNumberOfWashBulkheads) ? _disabled : _dNVRV5CompartmentData.NumberOfWashBulkheads.ToString(CultureInfo.InvariantCulture);
        public string NetShearAreaWashBulkhead => IsAttributeDisabled(AttributeSpecifications.mNetShearAreaWashBulkhead) ? _disabled : Math.Round(_dNVRV5CompartmentData.NetShearAreaWashBulkhead, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);
        public string NetShearAreaTransversePSM => IsAttributeDisabled(AttributeSpecifications.mNetShearAreaTransversePSM) ? _disabled : Math.Round(_dNVRV5CompartmentData.NetShearAreaTransversePSM, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);
        public string NetMomentOfInertiaTransversePSM => IsAttributeDisabled(AttributeSpecifications.mNetMomentOfInertiaPSM) ? _disabled : Math.Round(_dNVRV5CompartmentData.NetMomentOfInertiaTransversePSM, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);
        public string MeanSpanOfTransversePSM => IsAttributeDisabled(AttributeSpecifications.mMeanSpanTransversePSM) ? _disabled : Math.Round(_dNVRV5CompartmentData.MeanSpanOfTransversePSM, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);
        public string MeanBreadthOfCargoHold => IsAttributeDisabled(AttributeSpecifications.mMeanBreadthOfCargoHold) ? _disabled : Math.Round(_dNVRV5CompartmentData.MeanBreadthOfCargoHold, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);
        public string TminFullSea => IsAttributeDisabled(AttributeSpecifications.mTminFullSea) ? _disabled : Math.Round(_dNVRV5CompartmentData.TminFullSea, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);
        public string TmaxEmptySea => IsAttributeDisabled(AttributeSpecifications.mTmaxEmptySea) ? _disabled : Math.Round(_dNVRV5CompartmentData.TmaxEmptySea, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);
        public string TminFullHar => IsAttributeDisabled(AttributeSpecifications.mTminFullHar) ? _disabled : Math.Round(_dNVRV5CompartmentData.TminFullHar, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);
        public string TmaxEmptyHar => IsAttributeDisabled(AttributeSpecifications.mTmaxEmptyHar) ? _disabled : Math.Round(_dNVRV5CompartmentData.TmaxEmptyHar, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);

        /// <summary>
        /// Overrides the base text for the vessel area with the extended mapping used in this
        /// report.
        /// </summary>
        public override string VesselArea
        {
            get
            {
                if (IsAttributeDisabled(AttributeSpecifications.mVesselArea))
                    return _disabled;

                // Each of the four named enum members maps to its own label. Any other value,
                // including ones added to VesselAreaEnum later, falls to "Undefined".
                switch (_dNVRV5CompartmentData.VesselArea)
                {
                    case GALDALOR.Nauticus.Hull.CsisModel.Enums.VesselAreaEnum.MachinerySpace:
                        return "Machinery space";
                    case GALDALOR.Nauticus.Hull.CsisModel.Enums.VesselAreaEnum.CargoArea:
                        return "Cargo area";
                    case GALDALOR.Nauticus.Hull.CsisModel.Enums.VesselAreaEnum.AftPart:
                        return "Aft part";
                    case GALDALOR.Nauticus.Hull.CsisModel.Enums.VesselAreaEnum.ForePart:
                        return "Fore part";
                    default:
                        return "Undefined";
                }
            }
        }
        #endregion


        #region Shear force correction - MELVENIX-OS-C102, Ch.2, Sec.4, B300

        /// <summary>
        /// The moonpool and sea chest flags have no attribute check, so they always show "Yes" or
        /// "No".
        /// </summary>
        public string IsMoonpool => _dNVRV5CompartmentData.IsMoonpool ? "Yes" : "No";
        public string IsSeaChest => _dNVRV5CompartmentData.IsSeaChest ? "Yes" : "No";

        public string WaterlineHeightInDamagedCondition => IsAttributeDisabled(AttributeSpecifications.mDamageHeight) ? _disabled : Math.Round(_dNVRV5CompartmentData.WaterlineHeightInDamagedCondition, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);

        public string NoBoundaryToSea => IsAttributeDisabled(AttributeSpecifications.mNoBoundaryToSea) ? _disabled : (_dNVRV5CompartmentData.NoBoundaryToSea ? "Yes" : "No");

        /// <summary>
        /// Lists every container bay row of the compartment as "name, aft frame, fwd frame" entries
        /// joined by " / ". It returns _disabled if the attribute is off, and _none if there are no
        /// rows.
        /// </summary>
        public string ContainerBays
        {
            get
            {
                if (IsAttributeDisabled(AttributeSpecifications.mContainerBays))
                    return _disabled;

                // Starting from _none lets AddContBay2String tell the first entry from later ones.
                // It is also the result when the loop never runs.
                var sContBay = _none;
                var lContBay = _compartmentData.CsisComp.GetCContainerBayRows();
                // A null or empty row array leaves the result as _none. HasRelevantContent relies
                // on this for the container bays table.
                if (lContBay != null && lContBay.Length > 0)
                {
                    foreach (var cContainerBay in lContBay)
                    {
                        // Missing names and null aft/fwd positions become " - ", so each entry
                        // keeps three comma-separated fields. Non-null X positions are turned into
                        // frame text by GetFrameAtXpos.
                        var name = string.IsNullOrEmpty(cContainerBay.mName) ? " - " : cContainerBay.mName;
                        var extentAft = cContainerBay.IsmXAftNull() ? " - " : _dNVRV5CompartmentData.GetFrameAtXpos(cContainerBay.mXAft);
                        var extentFwd = cContainerBay.IsmXFwdNull() ? " - " : _dNVRV5CompartmentData.GetFrameAtXpos(cContainerBay.mXFwd);
                        sContBay = AddContBay2String(sContBay, name, extentAft, extentFwd);
                    }
                }

                return sContBay;
            }
        }
        /// <summary>
        /// This appends one bay entry to the running text. While the text still equals _none, the
        /// entry replaces it; after that, each entry is added after " / ". For example, bays (A,
        /// a1, f1) and (B, b1, f2) produce "A, a1, f1 / B, b1, f2". Empty or null parts become a
        /// single space.
        /// </summary>
        private string AddContBay2String(string sPoints, string name, string extentAft, string extentFwd)
        {
            // The comparison is against the _none marker text. Any other starting text is treated
            // as earlier entries and extended.
            if (sPoints != _none)
                sPoints += " / " + (string.IsNullOrEmpty(name) ? " " : name) + ", " + (string.IsNullOrEmpty(extentAft) ? " " : extentAft) + ", " + (string.IsNullOrEmpty(extentFwd) ? " " : extentFwd);
            else
                sPoints = (string.IsNullOrEmpty(name) ? " " : name) + ", " + (string.IsNullOrEmpty(extentAft) ? " " : extentAft) + ", " + (string.IsNullOrEmpty(extentFwd) ? " " : extentFwd);

            return sPoints;
        }

        /// <summary>
        /// This nests three checks. A disabled attribute gives _disabled, and so does a compartment
        /// where a user corrosion addition is not applicable. If GetUserSpecifiedCorrosionAddition
        /// returns true, its out value is shown to one decimal; otherwise the text is "Rule value".
        /// </summary>
        public string UserSpecifiedCorrosionAddition => IsAttributeDisabled(AttributeSpecifications.mCorrosionAddition) ? _disabled : _dNVRV5CompartmentData.IsUserSpecifiedCorrosionAdditionApplicable() ? (_dNVRV5CompartmentData.GetUserSpecifiedCorrosionAddition(out var spec) ? Math.Round(spec, 1, MidpointRounding.AwayFromZero).ToString("F1", CultureInfo.InvariantCulture) : "Rule value") : _disabled;

        // *********************************************
        // MELVENIX-OS-C102 July 2021, Ch 2, Sec 4, B300

        public string MidLengthB => IsAttributeDisabled(AttributeSpecifications.mMidLengthB) ? _disabled : _dNVRV5CompartmentData.CsisComp.GetCCompGeometryAttr.IsmMidLengthBNull() == false ? Math.Round(_dNVRV5CompartmentData.CsisComp.GetCCompGeometryAttr.mMidLengthB, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture) : "Rule value";

        /// <summary>
        /// As with MidLengthB just above, which uses three decimals, a null column in the geometry
        /// attribute row means no user value. It shows "Rule value" instead of a number; a set
        /// value is rounded away from zero to one decimal.
        /// </summary>
        public string InboardVol => IsAttributeDisabled(AttributeSpecifications.mInboardVol) ? _disabled : _dNVRV5CompartmentData.CsisComp.GetCCompGeometryAttr.IsmInboardVolNull() == false ? Math.Round(_dNVRV5CompartmentData.CsisComp.GetCCompGeometryAttr.mInboardVol, 1, MidpointRounding.AwayFromZero).ToString("F1", CultureInfo.InvariantCulture) : "Rule value";

        // *********************************************

        #endregion

        #endregion


        #region Methods

        public bool HasRelevantContent(EnumCompartmentDataTable compartmentDataTable)
        {

            // Each table is handled by its own if block. A table counts as relevant when at least
            // one of its listed attributes is not disabled. Since every list is non-empty, All is
            // true only when every listed attribute is disabled. Adding a key to a list makes the
            // table appear whenever that key alone is enabled.
            if (compartmentDataTable == EnumCompartmentDataTable.TankData)
            {
                // Tank Data
                var attributes = new List<string> {
                    AttributeSpecifications.mTopOfAirPipe,
                    AttributeSpecifications.mBallastWaterExchange,
                    AttributeSpecifications.mMaxOverflowHeight,
                    AttributeSpecifications.mOverpressureFlowThroughBWE,
                    AttributeSpecifications.mDpDyn,
                    AttributeSpecifications.mPressureValveFitted,
                    AttributeSpecifications.mIsTankEmptyingOverpressure,
                    AttributeSpecifications.mP0TankEmptyingOverpressure,
                    AttributeSpecifications.mSeaChestBlowOutPress,
                    };
                // The tank data list covers more attributes than the tank properties defined in
                // this class, so other enabled tank attributes also make the table relevant.
                return !attributes.All(item => IsAttributeDisabled(item)); // if at least one of the tank ventilation data attributes is enabled --> there is relevant content
            }

            // The sloshing table depends only on these attributes. The testing load height
            // attributes are not listed, so they alone do not make it relevant.
            if (compartmentDataTable == EnumCompartmentDataTable.SloshingData)
            {
                // sloshing
                var attributes = new List<string>
                {
                    AttributeSpecifications.mFillingHeightSloshing,
                    AttributeSpecifications.mDensitySloshing,
                    AttributeSpecifications.mSloshingLength,
                    AttributeSpecifications.mSloshingDataTrvWashBhds,
                    AttributeSpecifications.mSloshingBreadth,
                    AttributeSpecifications.mSloshingDataLngWashBhds ,
                };
                return !attributes.All(item => IsAttributeDisabled(item)); // if at least one of the sloshing data attributes is enabled --> there is relevant content
            }

            // Hopper and top wing tank geometry and floor spacing are listed here, so this table
            // is relevant whenever they are enabled, even though their properties sit in the shear
            // force region.
            if (compartmentDataTable == EnumCompartmentDataTable.BulkCargoHoldData)
            {
                // Bulk cargo hold
                var attributes = new List<string>
                {
                    AttributeSpecifications.mMh,
                    AttributeSpecifications.mMhd,
                    AttributeSpecifications.mLowerStoolVolume,
                    AttributeSpecifications.mHopperTankGeometry,
                    AttributeSpecifications.mTopWingTankGeometry,
                    AttributeSpecifications.mPrismaticHold,
                    AttributeSpecifications.mDistanceBetweenFloors,
                };
                return !attributes.All(item => IsAttributeDisabled(item)); // if at least one of the Bulk cargo hold data attributes is enabled --> there is relevant content
            }

            if (compartmentDataTable == EnumCompartmentDataTable.HatchData)
            {
                // hatch data
                var attributes = new List<string>
                {
                    AttributeSpecifications.mTopOfHatch,
                    AttributeSpecifications.mBreadthOfHatch,
                    AttributeSpecifications.mLengthOfHatch,
                };
                return !attributes.All(item => IsAttributeDisabled(item)); // if at least one of the hatch data attributes is enabled --> there is relevant content
            }

            // The geometry table covers the bounding box extents and the heel attributes. Enabling
            // any one of these is enough.
            if (compartmentDataTable == EnumCompartmentDataTable.GeometryData)
            {
                // Geometry data
                var attributes = new List<string>
                {
                    AttributeSpecifications.mBBoxMinX,
                    AttributeSpecifications.mBBoxMaxX,
                    AttributeSpecifications.mBBoxMinY,
                    AttributeSpecifications.mBBoxMaxY,
                    AttributeSpecifications.mBBoxMinZ,
                    AttributeSpecifications.mBBoxMaxZ,
                    AttributeSpecifications.mUseMaxPointHeel,
                    AttributeSpecifications.mHeel,
                };
                return !attributes.All(item => IsAttributeDisabled(item)); // if at least one of the geometry data attributes is enabled --> there is relevant content
            }

            // Unlike the other tables, this one needs actual content: the attribute must be
            // enabled and ContainerBays must produce text that is not null, empty or the none
            // marker. A compartment with the attribute on but no bay rows is therefore excluded.
            if (compartmentDataTable == EnumCompartmentDataTable.ContainerBaysData)
            {
                // container bays
                return IsAttributeDisabled(AttributeSpecifications.mContainerBays) == false && StringIsNullOrEmptyOrNone(ContainerBays)==false;
            }

            // mNumberOfFloors is in this list and also in the MELVENIX OS list below. An enabled
            // floor count therefore makes both shear force tables relevant.
            if (compartmentDataTable == EnumCompartmentDataTable.ShearForceCorrectionData_GALRETO)
            {
                // MELVENIX RV-C5
                // BLF - PSM
                var attributes = new List<string>
                {
                    AttributeSpecifications.mNumberOfFloors,
                    AttributeSpecifications.mNumberOfLongitudinalGirders,
                    AttributeSpecifications.mNumberOfWashBulkheads,
                    AttributeSpecifications.mMeanSpanTransversePSM,
                    AttributeSpecifications.mNetShearAreaWashBulkhead,
                    AttributeSpecifications.mNetShearAreaTransversePSM,
                    AttributeSpecifications.mNetMomentOfInertiaPSM,
                    AttributeSpecifications.mMeanBreadthOfCargoHold,
                    AttributeSpecifications.mTminFullSea,
                    AttributeSpecifications.mTmaxEmptySea,
                    AttributeSpecifications.mTminFullHar,
                    AttributeSpecifications.mTmaxEmptyHar,
                };
                return !attributes.All(item => IsAttributeDisabled(item)); // if at least one of the attributes is enabled --> there is relevant content
            }

            // The table is relevant if any of floor count, mid-length breadth or inboard volume is
            // enabled. The moonpool and sea chest flags are not checked here.
            if (compartmentDataTable == EnumCompartmentDataTable.ShearForceCorrectionData_MELVENIX_OS)
            {
                // MELVENIX OS 102
                // Sea chest
                var attributes = new List<string>
                {
                    AttributeSpecifications.mNumberOfFloors,
                    AttributeSpecifications.mMidLengthB,
                    AttributeSpecifications.mInboardVol,
                };
                return !attributes.All(item => IsAttributeDisabled(item));
            }

            // Tables without their own block above are always treated as relevant, so adding an
            // enum value without a block here includes every compartment.
            return true;
        }

        #endregion

    }

    // EnumCompartmentDataTable (the tables HasRelevantContent checks) is in EnumCompartmentDataTable.cs.


    public class Report_HSLCCompartmentList : List<Report_HSLCCompartmentData>
    {
        /// <summary>
        /// Builds the report rows for one table. Input order is kept, and compartments that fail
        /// the checks are skipped.
        /// </summary>
        public Report_HSLCCompartmentList(HSLCCompartmentList compartments_Data, EnumCompartmentDataTable compartmentDataTable)
        {
            foreach (var compartment_Data in compartments_Data)
            {
                // Every compartment is wrapped first, because the relevance test is a member of
                // the wrapper.
                var comp = new Report_HSLCCompartmentData(compartment_Data);
                // Rows that are Detached or Deleted in their System.Data table are left out.
                // Because && stops at the first false operand, the parent-ID columns below are
                // read only for rows in another state.
                if (comp.HasRelevantContent(compartmentDataTable) == true && (compartment_Data.CsisComp.RowState != System.Data.DataRowState.Detached && compartment_Data.CsisComp.RowState != System.Data.DataRowState.Deleted))
                {
                    // A compartment with a non-null, non-empty parent OID is skipped, so only
                    // top-level compartments are added. A null OID or an empty string both count
                    // as having no parent.
                    if ((compartment_Data.CsisComp.IsmCompParentC_OIDNull() == false) && (compartment_Data.CsisComp.mCompParentC_OID != ""))
                    {
                        continue;
                    }
                    else
                    {
                        Add(comp);
                    }
                }
            }
        }
    }
}
