/*
 * Wraps a compartment record for report display and turns each value into a ready-to-print string.
 * Most properties first pass an attribute key to the inherited IsAttributeDisabled; if that
 * attribute is disabled they return the inherited _disabled text instead of a value. Numbers are
 * rounded away from zero and printed with invariant culture, and booleans become "Yes" or "No".
 * Two geometry values fall back to "Rule value" when their data column is null. HasRelevantContent
 * checks the same keys to decide whether a compartment has anything to show in a given report
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels
{
    /// <summary>
    /// Adds CSRH-specific fields on top of the common compartment properties; the constructor
    /// passes the same record to the base and keeps it here with its specific type.
    /// </summary>
    public class Report_CSRHCompartmentData : Report_CompartmentData
    {
        readonly CSRHCompartmentData _csrhCompartmentData;

        public Report_CSRHCompartmentData(CSRHCompartmentData csrhCompartmentData) : base(csrhCompartmentData) 
        {
            _csrhCompartmentData = csrhCompartmentData;
        }

        public string IsCompartmentBulkCargo 
        {
            get
            {
                // The key is checked before the bool is read, so a disabled attribute shows
                // _disabled rather than "No".
                if (!IsAttributeDisabled("mBulkCargo"))
                {
                    if (!_csrhCompartmentData.IsCompartmentBulkCargo)
                        return "No";
                    return "Yes";
                }
                return _disabled;
            }
        }

        public string TestingLoadHeight
        {
            get 
            {
                // Rounded to three decimals with midpoints away from zero, then "F3" pads the
                // result, so 4.5 prints as "4.500" and 1.23456 as "1.235"; invariant culture keeps
                // a dot as the decimal separator.
                if (!IsAttributeDisabled("mTestHeight"))
                    return Math.Round(_csrhCompartmentData.TestingLoadHeight, 3, MidpointRounding.AwayFromZero).ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
                return _disabled;
            }
        }
        public string TestingLoadHeightUserInpReport
        {
            get
            {
                // The record's text is passed through as it is, with no rounding or formatting.
                if (!IsAttributeDisabled("mTestHeightUserInp"))
                    return _csrhCompartmentData.TestingLoadHeightUserInpReport;
                return _disabled;
            }
        }

        public string FillingHeightSloshing
        {
            get
            {
                if (!IsAttributeDisabled("mFillingHeightSloshing"))
                    return Math.Round(_csrhCompartmentData.FillingHeightSloshing, 3, MidpointRounding.AwayFromZero).ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
                return _disabled;
            }
        }

        public string DensitySloshing
        {
            get
            {
                if (!IsAttributeDisabled("mDensitySloshing"))
                    return Math.Round(_csrhCompartmentData.DensitySloshing, 3, MidpointRounding.AwayFromZero).ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
                return _disabled;
            }
        }

        /// <summary>
        /// Unlike the neighbouring properties, this one checks no attribute key, so it always
        /// prints the rounded three-decimal value.
        /// </summary>
        public string MaximumTankHeight => Math.Round(_csrhCompartmentData.MaximumTankHeight, 3, MidpointRounding.AwayFromZero).ToString("F3", System.Globalization.CultureInfo.InvariantCulture);

        public string IsPrismaticCargoHold 
        {
            get
            {
                if (!IsAttributeDisabled("mPrismaticHold"))
                {
                    if (!_csrhCompartmentData.IsPrismaticCargoHold)
                        return "No";
                    return "Yes";
                }
                return _disabled;
            }
        }

        public string HeelPointsAft
        {
            get 
            {
                if (!IsAttributeDisabled("mHeel"))
                    return _csrhCompartmentData.HeelPointsAft;
                return _disabled;
            }
        }

        public string HeelPointsFwd
        {
            get
            {
                if (!IsAttributeDisabled("mHeel"))
                    return _csrhCompartmentData.HeelPointsFwd;
                return _disabled;
            }
        }

        public string HeelPoints
        {
            get
            {
                // All three heel properties share the "mHeel" key, so they are shown or hidden
                // together; with aft "A" and fwd "B" this one yields "A / B".
                if (!IsAttributeDisabled("mHeel"))
                    return _csrhCompartmentData.HeelPointsAft + " / " + _csrhCompartmentData.HeelPointsFwd;
                return _disabled;
            }
        }

        public string HopperTankGeometry
        {
            get
            {
                if (!IsAttributeDisabled("mHopperTankGeometry"))
                    return _csrhCompartmentData.HopperTankGeometry;
                return _disabled;
            }
        }

        public string TopWingTankGeometry
        {
            get
            {
                if (!IsAttributeDisabled("mTopWingTankGeometry"))
                    return _csrhCompartmentData.TopWingTankGeometry;
                return _disabled;
            }
        }

        public string NumberOfFloors
        {
            get
            {
                // The count is converted with invariant culture and, unlike the measured values,
                // is not rounded.
                if (!IsAttributeDisabled("mNumberOfFloors"))
                    return (_csrhCompartmentData.NumberOfFloors).ToString(System.Globalization.CultureInfo.InvariantCulture);
                return _disabled;
            }
        }

        public string FloorSpacing
        {
            get
            {
                // The key differs from the property name: floor spacing is gated by
                // "mDistanceBetweenFloors", the same key HasRelevantContent checks for the bulk
                // cargo hold table.
                if (!IsAttributeDisabled("mDistanceBetweenFloors"))
                    return Math.Round(_csrhCompartmentData.FloorSpacing, 3, MidpointRounding.AwayFromZero).ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
                return _disabled;
            }
        }

        public string NumberOfWashBulkheads
        {
            get
            {
                if (!IsAttributeDisabled("mNumberOfWashBulkheads"))
                    return _csrhCompartmentData.NumberOfWashBulkheads.ToString(System.Globalization.CultureInfo.InvariantCulture);
                return _disabled;
            }
        }

        public string NetShearAreaWashBulkhead
        {
            get
            {
                if (!IsAttributeDisabled("mNetShearAreaWashBulkhead"))
                    return Math.Round(_csrhCompartmentData.NetShearAreaWashBulkhead, 3, MidpointRounding.AwayFromZero).ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
                return _disabled;
            }
        }

        public string NetShearAreaTransversePSM
        {
            get
            {
                if (!IsAttributeDisabled("mNetShearAreaTransversePSM"))
                    return Math.Round(_csrhCompartmentData.NetShearAreaTransversePSM, 3, MidpointRounding.AwayFromZero).ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
                return _disabled;
            }
        }

        public string NetMomentOfInertiaTransversePSM
        {
            get
            {
                // The gate key is "mNetMomentOfInertiaPSM", which leaves out the Transverse part
                // of the property name.
                if (!IsAttributeDisabled("mNetMomentOfInertiaPSM"))
                    return Math.Round(_csrhCompartmentData.NetMomentOfInertiaTransversePSM, 3, MidpointRounding.AwayFromZero).ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
                return _disabled;
            }
        }

        /// <summary>
        /// Overrides the base text with readable labels for the four listed areas, and any other
        /// enum value prints "Undefined"; the disabled check runs before the switch, so it takes
        /// precedence.
        /// </summary>
        public override string VesselArea
        {
            get
            {
                if (IsAttributeDisabled("mVesselArea"))
                    return _disabled;

                switch (_csrhCompartmentData.VesselArea)
                {
                    case VesselAreaEnum.MachinerySpace:
                        return "Machinery space";
                    case VesselAreaEnum.CargoArea:
                        return "Cargo area";
                    case VesselAreaEnum.AftPart:
                        return "Aft part";
                    case VesselAreaEnum.ForePart:
                        return "Fore part";
                    default:
                        return "Undefined";
                }
            }
        }

        /// <summary>
        /// Builds one line that lists every container bay as "name, aft, fwd" entries separated by
        /// " / ". It starts from the inherited _none text, which is returned unchanged when the row
        /// array is null or empty.
        /// </summary>
        public string ContainerBays
        {
            get
            {
                if (IsAttributeDisabled("mContainerBays"))
                    return _disabled;

                string rtnStr = _none;

                CContainerBay[] rows = _compartmentData.CsisComp.GetCContainerBayRows();
                if (rows != null && rows.Length > 0)
                {
                    foreach (CContainerBay row in rows)
                    {
                        // A missing name or a null extent becomes " - ", so every entry keeps
                        // three comma-separated parts.
                        string bayName = string.IsNullOrEmpty(row.mName) ? " - " : row.mName;
                        // Extents are rounded to whole numbers away from zero, so 2.5 becomes "3"
                        // and -2.5 becomes "-3"; they use the parameterless ToString rather than
                        // an explicit culture.
                        string extentAft = row.IsmXAftNull() ? " - " : Math.Round(row.mXAft, 0, MidpointRounding.AwayFromZero).ToString();
                        string extentFwd = row.IsmXFwdNull() ? " - " : Math.Round(row.mXFwd, 0, MidpointRounding.AwayFromZero).ToString();
                        rtnStr = AddContBay2String(rtnStr, bayName, extentAft, extentFwd);
                    }
                }
                return rtnStr;
            }
        }

        /// <summary>
        /// Appends one bay to the accumulated text, where _none marks an empty accumulator. The
        /// first bay replaces _none, and each later bay is added after " / ". For bays ("B1", "10",
        /// "21") and then ("B2", " - ", "35") the result is "B1, 10, 21 / B2,  - , 35". Any null or
        /// empty part becomes a single space.
        /// </summary>
        private string AddContBay2String(string sPoints, string name, string extentAft, string extentFwd)
        {
            if (sPoints != _none)
            {
                sPoints = sPoints + " / " +
                          (string.IsNullOrEmpty(name)     ? " " : name)     + ", " +
                          (string.IsNullOrEmpty(extentAft) ? " " : extentAft) + ", " +
                          (string.IsNullOrEmpty(extentFwd) ? " " : extentFwd);
            }
            else
            {
                sPoints = (string.IsNullOrEmpty(name) ? " " : name) + ", " +
                          (string.IsNullOrEmpty(extentAft) ? " " : extentAft) + ", " +
                          (string.IsNullOrEmpty(extentFwd) ? " " : extentFwd);
            }
            return sPoints;
        }

        public string MidLengthB
        {
            get
            {
                if (IsAttributeDisabled("mMidLengthB"))
                    return _disabled;

                // Read directly from the compartment's geometry attribute row; a null column
                // prints "Rule value" instead of a number.
                if (!_csrhCompartmentData.CsisComp.GetCCompGeometryAttr.IsmMidLengthBNull())
                    return Math.Round(_csrhCompartmentData.CsisComp.GetCCompGeometryAttr.mMidLengthB, 3, MidpointRounding.AwayFromZero).ToString("F3", System.Globalization.CultureInfo.InvariantCulture);

                return "Rule value";
            }
        }

        public string InboardVol
        {
            get
            {
                if (IsAttributeDisabled("mInboardVol"))
                    return _disabled;

                // Volume keeps one decimal, so 45.25 prints as "45.3"; a null column again prints
                // "Rule value".
                if (!_csrhCompartmentData.CsisComp.GetCCompGeometryAttr.IsmInboardVolNull())
                    return Math.Round(_csrhCompartmentData.CsisComp.GetCCompGeometryAttr.mInboardVol, 1, MidpointRounding.AwayFromZero).ToString("F1", System.Globalization.CultureInfo.InvariantCulture);

                return "Rule value";
            }
        }

        /// <summary>
        /// Answers whether a compartment has at least one enabled attribute for the given table.
        /// Each known table has its own list of keys, and the method returns false only when every
        /// key in that list is disabled. A table not handled here, or a list with at least one
        /// enabled key, gives true.
        /// </summary>
        public bool HasRelevantContent(EnumCompartmentDataTable compartmentDataTable)
        {
            if (compartmentDataTable == EnumCompartmentDataTable.TankData)
            {
                var tankDataList = new List<string> { "mTopOfAirPipe", "mBallastWaterExchange", "mDpDyn" };
                if (tankDataList.All(item => IsAttributeDisabled(item)))
                    return false;
            }
            else if (compartmentDataTable == EnumCompartmentDataTable.SloshingData)
            {
                var sloshinDataList = new List<string> { "mFillingHeightSloshing", "mDensitySloshing", "mSloshingLength", 
                    "mSloshingDataTrvWashBhds", "mSloshingBreadth", "mSloshingDataLngWashBhds" };
                if (sloshinDataList.All(item => IsAttributeDisabled(item)))
                    return false;
            }
            else if (compartmentDataTable == EnumCompartmentDataTable.BulkCargoHoldData)
            {
                var bulkCargoDataList = new List<string> { "mMh", "mMhd", "mLowerStoolVolume", "mHopperTankGeometry",
                    "mTopWingTankGeometry", "mPrismaticHold", "mDistanceBetweenFloors"};
                if (bulkCargoDataList.All(item => IsAttributeDisabled(item)))
                    return false;
            }
            else if (compartmentDataTable == EnumCompartmentDataTable.HatchData)
            {
                var bulkCargoDataList = new List<string> { "mTopOfHatch", "mBreadthOfHatch", "mLengthOfHatch" };
                if (bulkCargoDataList.All(item => IsAttributeDisabled(item)))
                    return false;
            }
            else if (compartmentDataTable == EnumCompartmentDataTable.GeometryData)
            {
                // The geometry table counts as relevant when any bounding-box coordinate or either
                // of the two heel keys is enabled.
                var geometryDataList = new List<string> { "mBBoxMinX", "mBBoxMaxX", "mBBoxMinY", "mBBoxMaxY", "mBBoxMinZ",
                    "mBBoxMaxZ", "mUseMaxPointHeel", "mHeel" };
                if (geometryDataList.All(item => IsAttributeDisabled(item)))
                    return false;
            }
            else if (compartmentDataTable == EnumCompartmentDataTable.ShearForceCorrectionData_MELVENIX_OS)
            {
                // This table covers the floor count and the two geometry values that fall back to
                // "Rule value".
                var sfCorrDataList = new List<string> { "mNumberOfFloors", "mMidLengthB", "mInboardVol" };
                if (sfCorrDataList.All(item => IsAttributeDisabled(item)))
                    return false;
            }
            return true;
        }
    }
}
