/*
 * Wraps a RUNAV compartment model as display strings for report tables, with the same members and
 * formatting rules as the HSLC wrapper. Each gated property checks IsAttributeDisabled for its
 * attribute key and returns the base _disabled text when that attribute is disabled. Otherwise it
 * returns a rounded, invariant-culture number, a "Yes"/"No" flag, or "Rule value" for an unset
 * geometry value. HasRelevantContent applies those same attribute checks to decide whether a
 * compartment appears in a given table, and Report_RUNAVCompartmentList uses it when it builds its
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels;

public class Report_RUNAVCompartmentData : Report_CompartmentData
{
    /// <summary>
    /// Refers to the same instance passed to the base constructor, kept with its RUNAV type so
    /// RUNAV-specific members can be read without casting.
    /// </summary>
    private readonly RUNAVCompartmentData _rUNAVCompartmentData;

    public Report_RUNAVCompartmentData(RUNAVCompartmentData rUNAVCompartmentData) : base(rUNAVCompartmentData) =>
        _rUNAVCompartmentData = rUNAVCompartmentData;

    /// <summary>
    /// This value is not gated by an attribute, so it always renders as "Yes" or "No".
    /// </summary>
    public string IsPressureValveApplicable => _rUNAVCompartmentData.IsPressureValveApplicable ? "Yes" : "No";

    /// <summary>
    /// The disabled check wraps the flag, so a disabled attribute shows _disabled and never "No".
    /// </summary>
    public string IsPressureValveEnabled => !IsAttributeDisabled(AttributeSpecifications.mPressureValveFitted)
        ? _rUNAVCompartmentData.IsPressureValveEnabled
            ? "Yes"
            : "No"
        : _disabled;

    public string IsTankDesignedForEmptyingWithAirOverpressure =>
        !IsAttributeDisabled(AttributeSpecifications.mIsTankEmptyingOverpressure)
            ? _rUNAVCompartmentData.IsTankDesignedForEmptyingWithAirOverpressure ? "Yes" : "No"
            : _disabled;

    /// <summary>
    /// Rounded to one decimal, away from zero: 1.25 becomes "1.3" and -1.25 becomes "-1.3".
    /// </summary>
    public string P0_TanksDesignedForEmptyingWithAirOverpressure =>
        !IsAttributeDisabled(AttributeSpecifications.mP0TankEmptyingOverpressure)
            ? Math.Round(_rUNAVCompartmentData.P0_TanksDesignedForEmptyingWithAirOverpressure, 1, MidpointRounding.AwayFromZero)
                .ToString("F1", CultureInfo.InvariantCulture)
            : _disabled;

    /// <summary>
    /// Rounded to three decimals, away from zero: 0.0625 becomes "0.063". InvariantCulture keeps
    /// the decimal point as '.'.
    /// </summary>
    public string TestingLoadHeight => !IsAttributeDisabled(AttributeSpecifications.mTestHeight)
        ? Math.Round(_rUNAVCompartmentData.TestingLoadHeight, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string FillingHeightSloshing => !IsAttributeDisabled(AttributeSpecifications.mFillingHeightSloshing)
        ? Math.Round(_rUNAVCompartmentData.FillingHeightSloshing, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string DensitySloshing =>
        !IsAttributeDisabled(AttributeSpecifications.mDensitySloshing)
        ? Math.Round(_rUNAVCompartmentData.DensitySloshing, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    /// <summary>
    /// This property has no attribute check and always returns the rounded height.
    /// </summary>
    public string MaximumTankHeight =>
        Math.Round(_rUNAVCompartmentData.MaximumTankHeight, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);

    public string HeelPointsAft =>
        !IsAttributeDisabled(AttributeSpecifications.mHeel) ? _rUNAVCompartmentData.HeelPointsAft : _disabled;

    public string HeelPointsFwd =>
        !IsAttributeDisabled(AttributeSpecifications.mHeel) ? _rUNAVCompartmentData.HeelPointsFwd : _disabled;

    /// <summary>
    /// Combines both heel point strings with " / " and is controlled by the same mHeel flag as
    /// HeelPointsAft and HeelPointsFwd.
    /// </summary>
    public string HeelPoints => !IsAttributeDisabled(AttributeSpecifications.mHeel)
        ? _rUNAVCompartmentData.HeelPointsAft + " / " + _rUNAVCompartmentData.HeelPointsFwd
        : _disabled;

    /// <summary>
    /// Integer counts are converted directly with InvariantCulture and are not rounded.
    /// </summary>
    public string NumberOfFloors => !IsAttributeDisabled(AttributeSpecifications.mNumberOfFloors)
        ? _rUNAVCompartmentData.NumberOfFloors.ToString(CultureInfo.InvariantCulture)
        : _disabled;

    public string NumberOfLongitudinalGirders =>
        !IsAttributeDisabled(AttributeSpecifications.mNumberOfLongitudinalGirders)
        ? _rUNAVCompartmentData.NumberOfLongitudinalGirders.ToString(CultureInfo.InvariantCulture)
        : _disabled;

    public string FloorSpacing => !IsAttributeDisabled(AttributeSpecifications.mDistanceBetweenFloors)
        ? Math.Round(_rUNAVCompartmentData.FloorSpacing, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string NumberOfWashBulkheads =>
        !IsAttributeDisabled(AttributeSpecifications.mNumberOfWashBulkheads)
        ? _rUNAVCompartmentData.NumberOfWashBulkheads.ToString(CultureInfo.InvariantCulture)
        : _disabled;

    public string NetShearAreaWashBulkhead =>
        !IsAttributeDisabled(AttributeSpecifications.mNetShearAreaWashBulkhead)
        ? Math.Round(_rUNAVCompartmentData.NetShearAreaWashBulkhead, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string NetShearAreaTransversePSM => !IsAttributeDisabled(AttributeSpecifications.mNetShearAreaTransversePSM)
        ? Math.Round(_rUNAVCompartmentData.NetShearAreaTransversePSM, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string NetMomentOfInertiaTransversePSM =>
        !IsAttributeDisabled(AttributeSpecifications.mNetMomentOfInertiaPSM)
        ? Math.Round(_rUNAVCompartmentData.NetMomentOfInertiaTransversePSM, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string MeanSpanOfTransversePSM => !IsAttributeDisabled(AttributeSpecifications.mMeanSpanTransversePSM)
        ? Math.Round(_rUNAVCompartmentData.MeanSpanOfTransversePSM, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string TminFullSea => !IsAttributeDisabled(AttributeSpecifications.mTminFullSea)
        ? Math.Round(_rUNAVCompartmentData.TminFullSea, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string TmaxEmptySea => !IsAttributeDisabled(AttributeSpecifications.mTmaxEmptySea)
        ? Math.Round(_rUNAVCompartmentData.TmaxEmptySea, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string TminFullHar => !IsAttributeDisabled(AttributeSpecifications.mTminFullHar)
        ? Math.Round(_rUNAVCompartmentData.TminFullHar, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string TmaxEmptyHar => !IsAttributeDisabled(AttributeSpecifications.mTmaxEmptyHar)
        ? Math.Round(_rUNAVCompartmentData.TmaxEmptyHar, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    /// <summary>
    /// Overrides the base text. The four known areas get readable labels, and any other enum value
    /// falls through to "Undefined".
    /// </summary>
    public override string VesselArea => IsAttributeDisabled(AttributeSpecifications.mVesselArea)
        ? _disabled
        : _rUNAVCompartmentData.VesselArea switch
        {
            VesselAreaEnum.MachinerySpace => "Machinery space",
            VesselAreaEnum.CargoArea => "Cargo area",
            VesselAreaEnum.AftPart => "Aft part",
            VesselAreaEnum.ForePart => "Fore part",
            _ => "Undefined"
        };

    /// <summary>
    /// If the damaged waterline is not defined in the model, an enabled attribute yields an empty
    /// string instead of a number.
    /// </summary>
    public string WaterlineHeightInDamagedCondition => !IsAttributeDisabled(AttributeSpecifications.mDamageHeight)
        ? _rUNAVCompartmentData.WaterlineHeightInDamadgedConditionIsDefined
        ? Math
            .Round(_rUNAVCompartmentData.WaterlineHeightInDamagedCondition, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : ""
        : _disabled;

    /// <summary>
    /// A null midlength breadth in the geometry attributes means the rule value applies, so the
    /// label "Rule value" is printed instead of a number.
    /// </summary>
    public string MidLengthB => IsAttributeDisabled(AttributeSpecifications.mMidLengthB)
            ? _disabled
            : !_rUNAVCompartmentData.CsisComp.GetCCompGeometryAttr.IsmMidLengthBNull()
                ? Math.Round(_rUNAVCompartmentData.CsisComp.GetCCompGeometryAttr.mMidLengthB, 3, MidpointRounding.AwayFromZero)
                    .ToString("F3", CultureInfo.InvariantCulture)
                : "Rule value";

    /// <summary>
    /// Same pattern as MidLengthB, but the volume has one decimal.
    /// </summary>
    public string InboardVol => IsAttributeDisabled(AttributeSpecifications.mInboardVol)
            ? _disabled
            : !_rUNAVCompartmentData.CsisComp.GetCCompGeometryAttr.IsmInboardVolNull()
                ? Math.Round(_rUNAVCompartmentData.CsisComp.GetCCompGeometryAttr.mInboardVol, 1, MidpointRounding.AwayFromZero)
                    .ToString("F1", CultureInfo.InvariantCulture)
                : "Rule value";

    /// <summary>
    /// Takes the wash bulkhead text from the first geometry attribute row only, read through the
    /// base _compartmentData. It falls back to _none when there are no rows, when the rows value is
    /// null, or when the column is null.
    /// </summary>
    public string TransverseWashBulkheadsHSLC
    {
        get
        {
            if (IsAttributeDisabled(AttributeSpecifications.mSloshingDataTrvWashBhdsHSLC))
            {
                return _disabled;
            }

            var washBulkheads = _none;
            var geometryAttrRows = _compartmentData.CsisComp.GetCCompGeometryAttrRows();
            if (geometryAttrRows != null && geometryAttrRows.Length != 0)
            {
                var geometryAttr = geometryAttrRows[0];
                if (!geometryAttr.IsmSloshingDataTrvWashBhdsHSLCNull())
                {
                    washBulkheads = geometryAttr.mSloshingDataTrvWashBhdsHSLC;
                }
            }
            return washBulkheads;
        }
    }

    /// <summary>
    /// Returns true for a listed table when at least one of its attributes is enabled; TrueForAll
    /// is true only if every attribute is disabled. Tables not listed here always count as
    /// relevant.
    /// </summary>
    public bool HasRelevantContent(EnumCompartmentDataTable compartmentDataTable)
    {
        switch (compartmentDataTable)
        {
            case EnumCompartmentDataTable.TankData:
                var tankContentDisplayList = new System.Collections.Generic.List<string> {
                    AttributeSpecifications.mTopOfAirPipe
                };
                return !tankContentDisplayList.TrueForAll(item => this.IsAttributeDisabled(item));
            case EnumCompartmentDataTable.WashBulkheadsData:
                var displayList = new System.Collections.Generic.List<string> {
                    AttributeSpecifications.mSloshingDataTrvWashBhdsHSLC
                };
                // Here only the attribute flag is checked. A compartment whose wash bulkhead text
                // is _none still counts as relevant when the attribute is enabled.
                return !displayList.TrueForAll(item => this.IsAttributeDisabled(item));
            case EnumCompartmentDataTable.GeometryData:
                var geometryContentDisplayList = new System.Collections.Generic.List<string>
                {
                    AttributeSpecifications.mBBoxMinX,
                    AttributeSpecifications.mBBoxMaxX,
                    AttributeSpecifications.mBBoxMinY,
                    AttributeSpecifications.mBBoxMaxY,
                    AttributeSpecifications.mBBoxMinZ,
                    AttributeSpecifications.mBBoxMaxZ,
                    AttributeSpecifications.mUseMaxPointHeel,
                    AttributeSpecifications.mHeel
                };
                // The geometry table is relevant when any bounding box coordinate or either heel
                // setting is enabled.
                return !geometryContentDisplayList.TrueForAll(item => this.IsAttributeDisabled(item));
            default:
                return true;
        }
    }
}
