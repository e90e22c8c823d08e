/*
 * Exposes one compartment's data as read-only string properties for report tables. Each property
 * reads a value from the wrapped compartment on every access. If that attribute's key is in the
 * disabled list fetched at construction, the property returns a marker text instead. Numbers are
 * rounded half away from zero and formatted with the invariant culture, so the output does not
 * depend on the machine's locale. Flags become "Yes"/"No" or "True"/"False". The wash bulkhead
 * texts come from the first geometry attribute row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels
{
    public class Report_CompartmentData
    {
        /// <summary>
        /// Every property reads its value from this object when it is called; nothing is cached in
        /// this class.
        /// </summary>
        protected readonly CompartmentData _compartmentData;
        /// <summary>
        /// Attribute keys whose cells must show the disabled marker. IsAttributeDisabled checks a
        /// key against this list with an exact, case-sensitive match.
        /// </summary>
        protected readonly List<string> _disabledAttributes;
        /// <summary>
        /// Returned in place of the formatted value whenever the property's attribute key is
        /// disabled.
        /// </summary>
        protected readonly string _disabled = "<disabled table cell>";
        /// <summary>
        /// Default text for the wash bulkhead properties when no value is stored.
        /// StringIsNullOrEmptyOrNone also matches it in any letter case.
        /// </summary>
        protected readonly string _none = "none";

        /// <summary>
        /// The constructor is protected, so instances exist only through derived view models. The
        /// disabled-attribute list is fetched once here from the compartment's underlying row, and
        /// this instance keeps whatever list that call returned.
        /// </summary>
        protected Report_CompartmentData(CompartmentData compartmentData)
        {
            _compartmentData = compartmentData;
            _disabledAttributes = AttributeSpecifications.DisabledAttributesOf(compartmentData.CsisComp);
        }
        public string Type { get { return CSRCompartmentType.ShortText(_compartmentData.Type); } }
        public string Name { get { return _compartmentData.Name; } }
        /// <summary>
        /// Classifies the compartment by its transverse extent. If both bounds are at or above zero
        /// the result is "PS"; if both are at or below zero it is "SB"; otherwise it is "C". With
        /// MinY = MaxY = 0 the first test already holds, so the result is "PS". With MinY = -2 and
        /// MaxY = 3 both tests fail, so the result is "C". Unlike MaxY and MinY, this property has
        /// no disabled check.
        /// </summary>
        public string Side
        {
            get
            {
                if (_compartmentData.MaxY >= 0 && _compartmentData.MinY >= 0)
                    return "PS";
                else if (_compartmentData.MaxY <= 0 && _compartmentData.MinY <= 0)
                    return "SB";
                return "C";
            }
        }
        /// <summary>
        /// The value is rounded to one decimal half away from zero, then formatted with F1. For
        /// example 12.25 becomes 12.3 and prints as "12.3", with a dot as separator on every
        /// locale.
        /// </summary>
        public string Volume
        {
            get
            {
                return IsAttributeDisabled("mVolume")
                           ? _disabled
                           : Math.Round(_compartmentData.Volume, 1, MidpointRounding.AwayFromZero).
                                 ToString("F1", CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Three-decimal values are padded with zeros, so 4.5 prints as "4.500".
        /// </summary>
        public string Length
        {
            get
            {
                return IsAttributeDisabled("mTankLength")
                           ? _disabled
                           : Math.Round(_compartmentData.Length, 3, MidpointRounding.AwayFromZero).
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Each of the three centre-of-gravity coordinates has its own key, so one can be blanked
        /// while the others still print.
        /// </summary>
        public string xCg
        {
            get
            {
                return IsAttributeDisabled("mCompXcog")
                           ? _disabled
                           : Math.Round(_compartmentData.xCg, 3, MidpointRounding.AwayFromZero).
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }
        public string yCg
        {
            get
            {
                return IsAttributeDisabled("mCompYcog")
                           ? _disabled
                           : Math.Round(_compartmentData.yCg, 3, MidpointRounding.AwayFromZero).
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }
        public string zCg
        {
            get
            {
                return IsAttributeDisabled("mCompZcog")
                           ? _disabled
                           : Math.Round(_compartmentData.zCg, 3, MidpointRounding.AwayFromZero).
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Hatch length, breadth and top all use the same three-decimal pattern, each gated by its
        /// own key.
        /// </summary>
        public string LengthOfHatch
        {
            get
            {
                return IsAttributeDisabled("mLengthOfHatch")
                           ? _disabled
                           : Math.Round(_compartmentData.LengthOfHatch, 3, MidpointRounding.AwayFromZero).
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }
        public string BreadthOfHatch
        {
            get
            {
                return IsAttributeDisabled("mBreadthOfHatch")
                           ? _disabled
                           : Math.Round(_compartmentData.BreadthOfHatch, 3, MidpointRounding.AwayFromZero).
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }
        public string TopOfHatch
        {
            get
            {
                return IsAttributeDisabled("mTopOfHatch")
                           ? _disabled
                           : Math.Round(_compartmentData.TopOfHatch, 3, MidpointRounding.AwayFromZero).
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Mh and Mhd round to one decimal in the same way as Volume, so 7.25 prints as "7.3".
        /// </summary>
        public string Mh
        {
            get
            {

                return IsAttributeDisabled("mMh")
                           ? _disabled
                           : Math.Round(_compartmentData.Mh, 1, MidpointRounding.AwayFromZero).
                                 ToString("F1", CultureInfo.InvariantCulture);
            }
        }
        public string Mhd
        {
            get
            {

                return IsAttributeDisabled("mMhd")
                           ? _disabled
                           : Math.Round(_compartmentData.Mhd, 1, MidpointRounding.AwayFromZero).
                                 ToString("F1", CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// This property is gated by the key "mDpDyn". Keys must match the attribute names listed
        /// for the compartment row, whatever the property itself is called.
        /// </summary>
        public string OverpumpingPressure
        {
            get
            {
                return IsAttributeDisabled("mDpDyn")
                           ? _disabled
                           : Math.Round(_compartmentData.OverpumpingPressure, 1, MidpointRounding.AwayFromZero).ToString(
                               "F1",
                               CultureInfo.InvariantCulture);
            }
        }

        public string Overpressure
        {
            get
            {
                return IsAttributeDisabled("mOverPressurePO")
                           ? _disabled
                           : Math.Round(_compartmentData.Overpressure, 1, MidpointRounding.AwayFromZero).ToString("F1",
                               CultureInfo.InvariantCulture);
            }
        }

        public string OverpressureFlowThroughBWE
        {
            get
            {
                return IsAttributeDisabled("mOverpressureFlowThroughBWE")
                           ? _disabled
                           : Math.Round(_compartmentData.OverpressureFlowThroughBWE, 1, MidpointRounding.AwayFromZero)
                                 .ToString("F1",
                                           CultureInfo.InvariantCulture);
            }
        }

        public string SeaChestBlowOutPress
        {
            get
            {
                return IsAttributeDisabled("mSeaChestBlowOutPress")
                           ? _disabled
                           : Math.Round(_compartmentData.SeaChestBlowOutPress, 1, MidpointRounding.AwayFromZero)
                                 .ToString("F1",
                                           CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// TopOfChainPipe and TopOfAirChainPipe check this same key, so disabling this one
        /// attribute blanks all three cells.
        /// </summary>
        public string TopOfAirPipe
        {
            get
            {
                return IsAttributeDisabled("mTopOfAirPipe")
                           ? _disabled
                           : Math.Round(_compartmentData.TopOfAirPipe, 3, MidpointRounding.AwayFromZero).ToString("F3",
                               CultureInfo.InvariantCulture);
            }
        }
        public string TopOfChainPipe
        {
            get
            {
                return IsAttributeDisabled("mTopOfAirPipe")
                           ? _disabled
                           : Math.Round(_compartmentData.TopOfChainPipe, 3, MidpointRounding.AwayFromZero).ToString(
                               "F3",
                               CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Picks the pipe height by compartment type. Chain lockers get TopOfChainPipe; every other
        /// type gets TopOfAirPipe. The early check returns the same marker that either delegate
        /// would return.
        /// </summary>
        public string TopOfAirChainPipe
        {
            get
            {
                if (IsAttributeDisabled("mTopOfAirPipe"))
                    return _disabled;
                return _compartmentData.Type == CSRCompartmentTypeEnum.ChainLocker ? TopOfChainPipe : TopOfAirPipe;
            }
        }

        /// <summary>
        /// This property is gated by "mMaxOverflowHeight", a key whose name differs from the
        /// property name.
        /// </summary>
        public string TopOfFlowThroughBWE
        {
            get
            {
                return IsAttributeDisabled("mMaxOverflowHeight")
                           ? _disabled
                           : Math.Round(_compartmentData.TopOfFlowThroughBWE, 3, MidpointRounding.AwayFromZero).
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Sloshing length and breadth each have their own key and print with three decimals.
        /// </summary>
        public string SloshingLength
        {
            get
            {
                return IsAttributeDisabled("mSloshingLength")
                           ? _disabled
                           : Math.Round(_compartmentData.SloshingLength, 3, MidpointRounding.AwayFromZero).
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }
        public string SloshingBreadth
        {
            get
            {
                return IsAttributeDisabled("mSloshingBreadth")
                           ? _disabled
                           : Math.Round(_compartmentData.SloshingBreadth, 3, MidpointRounding.AwayFromZero)
                                 .
                                 ToString("F3", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Converts the raw value using the invariant culture. The AsString variant below passes
        /// the compartment's own text through unchanged. Both share one disabled key.
        /// </summary>
        public string BallastWaterExchangeByFlowThrough
        {
            get
            {
                return IsAttributeDisabled("mBallastWaterExchange")
                           ? _disabled
                           : _compartmentData.BallastWaterExchangeByFlowThrough.ToString(CultureInfo.InvariantCulture);
            }
        }
        public string BallastWaterExchangeByFlowThroughAsString
        {
            get
            {
                return IsAttributeDisabled("mBallastWaterExchange")
                           ? _disabled
                           : _compartmentData.BallastWaterExchangeByFlowThroughAsString;
            }
        }

        /// <summary>
        /// IsHeated is a bool, since it drives the ternary in IsHeatedAsString. This property
        /// therefore yields "True" or "False", while IsHeatedAsString yields "Yes" or "No" for the
        /// same flag.
        /// </summary>
        public string IsHeated
        {
            get
            {
                return IsAttributeDisabled("mHeatingCoil")
                           ? _disabled
                           : _compartmentData.IsHeated.ToString(CultureInfo.InvariantCulture);
            }
        }
        public string IsHeatedAsString
        {
            get
            {
                return IsAttributeDisabled("mHeatingCoil")
                           ? _disabled
                           : (_compartmentData.IsHeated ? "Yes" : "No");
            }
        }
        public string LowerStoolVolume
        {
            get
            {
                return IsAttributeDisabled("mLowerStoolVolume")
                           ? _disabled
                           : Math.Round(_compartmentData.LowerStoolVolume, 1, MidpointRounding.AwayFromZero).ToString(
                               "F1",
                               CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Blanked if either of the two Y-bound attributes is disabled; a number appears only when
        /// both are enabled.
        /// </summary>
        public string BoundingBreadth
        {
            get
            {
                return IsAttributeDisabled("mBBoxMaxY") || IsAttributeDisabled("mBBoxMinY")
                           ? _disabled
                           : Math.Round(_compartmentData.BoundingBreadth, 3, MidpointRounding.AwayFromZero).ToString(
                               "F3",
                               CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Bounding-box values are rounded to whole numbers half away from zero and printed without
        /// a format string. So 2.5 prints as "3", -2.5 prints as "-3", and no decimals ever appear.
        /// </summary>
        public string MaxZ
        {
            get
            {
                return IsAttributeDisabled("mBBoxMaxZ")
                           ? _disabled
                           : Math.Round(_compartmentData.MaxZ, 0, MidpointRounding.AwayFromZero).ToString(
                               CultureInfo.InvariantCulture);
            }
        }
        public string MinZ
        {
            get
            {
                return IsAttributeDisabled("mBBoxMinZ")
                           ? _disabled
                           : Math.Round(_compartmentData.MinZ, 0, MidpointRounding.AwayFromZero).ToString(
                               CultureInfo.InvariantCulture);
            }
        }
        public string MaxY
        {
            get
            {
                return IsAttributeDisabled("mBBoxMaxY")
                           ? _disabled
                           : Math.Round(_compartmentData.MaxY, 0, MidpointRounding.AwayFromZero).ToString(
                               CultureInfo.InvariantCulture);
            }
        }
        public string MinY
        {
            get
            {
                return IsAttributeDisabled("mBBoxMinY")
                           ? _disabled
                           : Math.Round(_compartmentData.MinY, 0, MidpointRounding.AwayFromZero).ToString(
                               CultureInfo.InvariantCulture);
            }
        }
        public string MaxX
        {
            get
            {
                return IsAttributeDisabled("mBBoxMaxX")
                           ? _disabled
                           : Math.Round(_compartmentData.MaxX, 0, MidpointRounding.AwayFromZero).ToString(
                               CultureInfo.InvariantCulture);
            }
        }
        public string MinX
        {
            get
            {
                return IsAttributeDisabled("mBBoxMinX")
                           ? _disabled
                           : Math.Round(_compartmentData.MinX, 0, MidpointRounding.AwayFromZero).ToString(
                               CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The four tank top and bottom dimensions have no disabled check and are always printed
        /// with three decimals.
        /// </summary>
        public string TankTopBreadth
        {
            get
            {
                return Math.Round(_compartmentData.TankTopBreadth, 3, MidpointRounding.AwayFromZero).ToString(
                    "F3",
                    CultureInfo.InvariantCulture);
            }
        }
        public string TankTopLength
        {
            get
            {
                return Math.Round(_compartmentData.TankTopLength, 3, MidpointRounding.AwayFromZero).ToString(
                    "F3",
                    CultureInfo.InvariantCulture);
            }
        }
        public string TankBottomLength
        {
            get
            {
                return Math.Round(_compartmentData.TankBottomLength, 3, MidpointRounding.AwayFromZero).ToString(
                    "F3",
                    CultureInfo.InvariantCulture);
            }

        }
        public string TankBottomBreadth
        {
            get
            {
                return Math.Round(_compartmentData.TankBottomBreadth, 3, MidpointRounding.AwayFromZero).ToString(
                    "F3",
                    CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Declared virtual so a derived view model can replace the labels. Each of the four known
        /// areas maps to a fixed label; any other value falls through to "Undefined".
        /// </summary>
        public virtual string VesselArea
        {
            get
            {
                if (IsAttributeDisabled("mVesselArea"))
                    return _disabled;
                switch (_compartmentData.VesselArea)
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

        public string HoldNo
        {
            get
            {
                return IsAttributeDisabled("mHoldNo")
                           ? _disabled
                           : _compartmentData.HoldNo.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The identifier and the bulkhead frame labels pass through unformatted and are never
        /// replaced by the disabled marker.
        /// </summary>
        public string C_OID
        {
            get { return _compartmentData.C_OID; }
        }

        public string FrameAtAftBhd
        {
            get { return _compartmentData.FrameAtAftBhd; }
        }

        public string FrameAtFwdBhd
        {
            get { return _compartmentData.FrameAtFwdBhd; }
        }
        /// <summary>
        /// These tank and hold flags print "Yes" or "No". Unlike IsCellularConstruction, they are
        /// never blanked by disabled attributes.
        /// </summary>
        public string IsTank
        {
            get
            {
                return _compartmentData.IsTank ? "Yes" : "No";
            }
        }
        public string IsCargoTank
        {
            get
            {
                return _compartmentData.IsCargoTank ? "Yes" : "No";
            }
        }
        /// <summary>
        /// This flag is read from the compartment's own IsLiquefiedGasTank flag.
        /// </summary>
        public string IsLiquefiedGasTank
        {
            get
            {
                return _compartmentData.IsLiquefiedGasTank ? "Yes" : "No";
            }
        }
        public string IsTankForLiquid
        {
            get
            {
                return _compartmentData.IsTankForLiquid ? "Yes" : "No";
            }
        }
        public string IsBallastWaterTank
        {
            get
            {
                return _compartmentData.IsBallastWaterTank ? "Yes" : "No";
            }
        }
        public string IsLiquidCargoTank
        {
            get
            {
                return _compartmentData.IsLiquidCargoTank ? "Yes" : "No";
            }
        }

        public string IsDryBulkCargoHold
        {
            get
            {
                return _compartmentData.IsDryBulkCargoHold ? "Yes" : "No";
            }
        }

        /// <summary>
        /// Unlike the plain Yes/No flags above, this flag is gated by a disabled key.
        /// </summary>
        public string IsCellularConstruction
        {
            get
            {
                return IsAttributeDisabled("mIsCellular")
                           ? _disabled
                           : (_compartmentData.IsCellularConstruction ? "Yes" : "No");
            }
        }
        /// <summary>
        /// Reads only the first geometry attribute row of the compartment's underlying row; any
        /// further rows are ignored. If the array is null, empty, or the column is null, the result
        /// stays "none". The stored text is returned as is, not parsed.
        /// </summary>
        public string TransverseWashBulkheads
        {
            get
            {
                if (IsAttributeDisabled("mTransverseWashBulkheads"))
                    return _disabled;
                var result = _none;
                var geometryAttr = _compartmentData.CsisComp.GetCCompGeometryAttrRows();
                if (geometryAttr != null && geometryAttr.Length > 0)
                {
                    CCompGeometryAttr compGeometryAttr = geometryAttr[0];
                    if (!compGeometryAttr.IsmSloshingDataTrvWashBhdsNull())
                    {
                        result = compGeometryAttr.mSloshingDataTrvWashBhds;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Does the same lookup as the transverse variant, but on the longitudinal column and with
        /// its own disabled key.
        /// </summary>
        public string LongitudinalWashBulkheads
        {
            get
            {
                if (IsAttributeDisabled("mSloshingDataLngWashBhds"))
                    return _disabled;
                var result = _none;
                var geometryAttr = _compartmentData.CsisComp.GetCCompGeometryAttrRows();
                if (geometryAttr != null && geometryAttr.Length > 0)
                {
                    CCompGeometryAttr compGeometryAttr = geometryAttr[0];
                    if (!compGeometryAttr.IsmSloshingDataLngWashBhdsNull())
                    {
                        result = compGeometryAttr.mSloshingDataLngWashBhds;
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Does a linear, exact, case-sensitive search of the list fetched in the constructor. A
        /// key spelled differently from the stored attribute name is never found, so that cell
        /// always shows its value.
        /// </summary>
        protected bool IsAttributeDisabled(string attributeName)
        {
            return _disabledAttributes.Contains(attributeName);
        }

        /// <summary>
        /// Treats null, empty, and "none" in any letter case as absent, using the current culture
        /// for the lowering. For example "None" and "NONE" return true, but " none" with a leading
        /// space returns false.
        /// </summary>
        protected bool StringIsNullOrEmptyOrNone(string value)
        {
            return string.IsNullOrEmpty(value) || value.ToLower() == _none;
        }
    }
}
