/*
 * Wraps an HSLC compartment model as display strings for report tables. Nearly every property
 * first asks the base class's IsAttributeDisabled for its attribute key and returns the base
 * _disabled text if that attribute is disabled. Otherwise the property formats the model value:
 * numbers are rounded away from zero and printed with InvariantCulture, flags become "Yes"/"No",
 * and an unset geometry value becomes "Rule value". HasRelevantContent uses the same per-attribute
 * checks to decide whether a compartment has anything to show in a given table.
 */
using System;
using System.Globalization;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels;

public class Report_HSLCCompartmentData : Report_CompartmentData
{
    /// <summary>
    /// Holds the same object that is handed to the base constructor, typed as HSLCCompartmentData
    /// so the HSLC-only members can be read without casting.
    /// </summary>
    private readonly HSLCCompartmentData _hSLCCompartmentData;

    public Report_HSLCCompartmentData(HSLCCompartmentData hSLCCompartmentData) : base(hSLCCompartmentData) =>
        _hSLCCompartmentData = hSLCCompartmentData;

    /// <summary>
    /// This property has no disabled check, so it always yields "Yes" or "No".
    /// </summary>
    public string IsPressureValveApplicable => _hSLCCompartmentData.IsPressureValveApplicable ? "Yes" : "No";

    /// <summary>
    /// The disabled check runs first; the boolean is only turned into "Yes"/"No" when the attribute
    /// is enabled.
    /// </summary>
    public string IsPressureValveEnabled => !IsAttributeDisabled(AttributeSpecifications.mPressureValveFitted)
        ? _hSLCCompartmentData.IsPressureValveEnabled
            ? "Yes"
            : "No"
        : _disabled;

    public string IsTankDesignedForEmptyingWithAirOverpressure =>
        !IsAttributeDisabled(AttributeSpecifications.mIsTankEmptyingOverpressure)
            ? _hSLCCompartmentData.IsTankDesignedForEmptyingWithAirOverpressure ? "Yes" : "No"
            : _disabled;

    /// <summary>
    /// Uses one decimal: 1.25 rounds away from zero to 1.3 and prints as "1.3"; banker's rounding
    /// would have given 1.2.
    /// </summary>
    public string P0_TanksDesignedForEmptyingWithAirOverpressure =>
        !IsAttributeDisabled(AttributeSpecifications.mP0TankEmptyingOverpressure)
            ? Math.Round(_hSLCCompartmentData.P0_TanksDesignedForEmptyingWithAirOverpressure, 1, MidpointRounding.AwayFromZero)
                .ToString("F1", CultureInfo.InvariantCulture)
            : _disabled;

    /// <summary>
    /// Uses three decimals and rounds away from zero, so 0.0625 prints as "0.063". InvariantCulture
    /// keeps '.' as the decimal separator whatever culture the thread uses.
    /// </summary>
    public string TestingLoadHeight => !IsAttributeDisabled(AttributeSpecifications.mTestHeight)
        ? Math.Round(_hSLCCompartmentData.TestingLoadHeight, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string FillingHeightSloshing => !IsAttributeDisabled(AttributeSpecifications.mFillingHeightSloshing)
        ? Math.Round(_hSLCCompartmentData.FillingHeightSloshing, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string DensitySloshing =>
        !IsAttributeDisabled(AttributeSpecifications.mDensitySloshing)
        ? Math.Round(_hSLCCompartmentData.DensitySloshing, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    /// <summary>
    /// This property has no disabled check, so the rounded height is always shown.
    /// </summary>
    public string MaximumTankHeight =>
        Math.Round(_hSLCCompartmentData.MaximumTankHeight, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture);

    public string HeelPointsAft =>
        !IsAttributeDisabled(AttributeSpecifications.mHeel) ? _hSLCCompartmentData.HeelPointsAft : _disabled;

    public string HeelPointsFwd =>
        !IsAttributeDisabled(AttributeSpecifications.mHeel) ? _hSLCCompartmentData.HeelPointsFwd : _disabled;

    /// <summary>
    /// Puts aft and forward heel points into one cell joined by " / ". It uses the same mHeel flag
    /// as the two separate properties above, so all three are disabled together.
    /// </summary>
    public string HeelPoints => !IsAttributeDisabled(AttributeSpecifications.mHeel)
        ? _hSLCCompartmentData.HeelPointsAft + " / " + _hSLCCompartmentData.HeelPointsFwd
        : _disabled;

    /// <summary>
    /// Count values are printed as whole numbers with InvariantCulture and are not rounded.
    /// </summary>
    public string NumberOfFloors => !IsAttributeDisabled(AttributeSpecifications.mNumberOfFloors)
        ? _hSLCCompartmentData.NumberOfFloors.ToString(CultureInfo.InvariantCulture)
        : _disabled;

    public string NumberOfLongitudinalGirders =>
        !IsAttributeDisabled(AttributeSpecifications.mNumberOfLongitudinalGirders)
        ? _hSLCCompartmentData.NumberOfLongitudinalGirders.ToString(CultureInfo.InvariantCulture)
        : _disabled;

    public string FloorSpacing => !IsAttributeDisabled(AttributeSpecifications.mDistanceBetweenFloors)
        ? Math.Round(_hSLCCompartmentData.FloorSpacing, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string NumberOfWashBulkheads =>
        !IsAttributeDisabled(AttributeSpecifications.mNumberOfWashBulkheads)
        ? _hSLCCompartmentData.NumberOfWashBulkheads.ToString(CultureInfo.InvariantCulture)
        : _disabled;

    public string NetShearAreaWashBulkhead =>
        !IsAttributeDisabled(AttributeSpecifications.mNetShearAreaWashBulkhead)
        ? Math.Round(_hSLCCompartmentData.NetShearAreaWashBulkhead, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string NetShearAreaTransversePSM => !IsAttributeDisabled(AttributeSpecifications.mNetShearAreaTransversePSM)
        ? Math.Round(_hSLCCompartmentData.NetShearAreaTransversePSM, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string NetMomentOfInertiaTransversePSM =>
        !IsAttributeDisabled(AttributeSpecifications.mNetMomentOfInertiaPSM)
        ? Math.Round(_hSLCCompartmentData.NetMomentOfInertiaTransversePSM, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string MeanSpanOfTransversePSM => !IsAttributeDisabled(AttributeSpecifications.mMeanSpanTransversePSM)
        ? Math.Round(_hSLCCompartmentData.MeanSpanOfTransversePSM, 3, MidpointRounding.AwayFromZero)
            .ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string TminFullSea => !IsAttributeDisabled(AttributeSpecifications.mTminFullSea)
        ? Math.Round(_hSLCCompartmentData.TminFullSea, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string TmaxEmptySea => !IsAttributeDisabled(AttributeSpecifications.mTmaxEmptySea)
        ? Math.Round(_hSLCCompartmentData.TmaxEmptySea, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string TminFullHar => !IsAttributeDisabled(AttributeSpecifications.mTminFullHar)
        ? Math.Round(_hSLCCompartmentData.TminFullHar, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    public string TmaxEmptyHar => !IsAttributeDisabled(AttributeSpecifications.mTmaxEmptyHar)
        ? Math.Round(_hSLCCompartmentData.TmaxEmptyHar, 3, MidpointRounding.AwayFromZero).ToString("F3", CultureInfo.InvariantCulture)
        : _disabled;

    /// <summary>
    /// Overrides the base text. Each of the four known areas maps to a readable label, and any
    /// other enum value is shown as "Undefined".
    /// </summary>
    public override string VesselArea => IsAttributeDisabled(AttributeSpecifications.mVesselArea)
        ? _disabled
        : _hSLCCompartmentData.VesselArea switch
        {
            VesselAreaEnum.MachinerySpace => "Machinery space",
            VesselAreaEnum.CargoArea => "Cargo area",
            VesselAreaEnum.AftPart => "Aft part",
            VesselAreaEnum.ForePart => "Fore part",
            _ => "Undefined"
        };

    /// <summary>
    /// When the attribute is enabled but the model says no damaged waterline is defined, the result
    /// is an empty string, which is different from the _disabled text.
    /// </summary>
    public string WaterlineHeightInDamagedCondition => !IsAttributeDisabled(AttributeSpecifications.mDamageHeight)
        ? _hSLCCompartmentData.WaterlineHeightInDamadgedConditionIsDefined
            ? Math.Round(_hSLCCompartmentData.WaterlineHeightInDamagedCondition, 3, MidpointRounding.AwayFromZero)
                .ToString("F3", CultureInfo.InvariantCulture)
            : ""
        : _disabled;

    /// <summary>
    /// When the stored midlength breadth is null, the rule-derived value is meant, so the label
    /// "Rule value" is shown instead of a number.
    /// </summary>
    public string MidLengthB => IsAttributeDisabled(AttributeSpecifications.mMidLengthB)
            ? _disabled
            : !_hSLCCompartmentData.CsisComp.GetCCompGeometryAttr.IsmMidLengthBNull()
                ? Math.Round(_hSLCCompartmentData.CsisComp.GetCCompGeometryAttr.mMidLengthB, 3, MidpointRounding.AwayFromZero)
                    .ToString("F3", CultureInfo.InvariantCulture)
                : "Rule value";

    /// <summary>
    /// Works like MidLengthB, but the volume is printed with one decimal.
    /// </summary>
    public string InboardVol => IsAttributeDisabled(AttributeSpecifications.mInboardVol)
            ? _disabled
            : !_hSLCCompartmentData.CsisComp.GetCCompGeometryAttr.IsmInboardVolNull()
                ? Math.Round(_hSLCCompartmentData.CsisComp.GetCCompGeometryAttr.mInboardVol, 1, MidpointRounding.AwayFromZero)
                    .ToString("F1", CultureInfo.InvariantCulture)
                : "Rule value";

    /// <summary>
    /// Reads the raw wash bulkhead text from the first geometry attribute row through the base
    /// _compartmentData. It returns _none when there are no rows, when the rows value is null, or
    /// when the column is null. Later rows are ignored.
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
    /// Decides whether this compartment belongs in the given table. For each listed table, the
    /// result is true when at least one attribute in that table's list is enabled, because
    /// TrueForAll is true only when every attribute is disabled. Tables not listed here always
    /// count as relevant.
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
                var washBulkheadsDisplayList = new System.Collections.Generic.List<string> {
                    AttributeSpecifications.mSloshingDataTrvWashBhdsHSLC
                };
                // The && short-circuits, so the wash bulkhead getter runs only when the attribute
                // is enabled. The compartment also needs real wash bulkhead text: a null, empty or
                // _none value excludes it.
                return !washBulkheadsDisplayList.TrueForAll(item => IsAttributeDisabled(item)) &&
                    !StringIsNullOrEmptyOrNone(TransverseWashBulkheadsHSLC);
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
                // The geometry table counts as relevant if any bounding box coordinate or either
                // heel setting is enabled.
                return !geometryContentDisplayList.TrueForAll(item => this.IsAttributeDisabled(item));
            default:
                return true;
        }
    }
}
