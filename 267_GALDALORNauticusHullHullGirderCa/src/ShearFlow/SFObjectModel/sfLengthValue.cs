/*
 * Holds a length in meters with decimeter, centimeter and millimeter views, and separately keeps a
 * user-specified value with its own unit. The two values are independent: SetUserSpecValue leaves
 * the meter value alone, and the meter setters leave the user value alone. GetValue picks one of
 * them by value type and scales it to a unit. The string conversions write and read the text form
 * that ToString uses.
 */
using System;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfLengthValue
    {
        private double _distanceInMeter;
        private double _userSpecDistance;
        /// <summary>
        /// Changed only by SetUserSpecValue; once that has run, the string conversion and the
        /// parameterless GetValue report the user value instead of the meter value.
        /// </summary>
        private LengthValueType _distanceType;
        private LengthUnit _userSpecUnit;
        /// <summary>
        /// Static and fixed to meters, so the parameterless GetValue reports in meters for every
        /// instance.
        /// </summary>
        private static LengthUnit _baseUnit;

        static SfLengthValue()
        {
            _baseUnit = LengthUnit.Meter;
        }

        public SfLengthValue()
        {
        }

        public SfLengthValue(double valueInMeter)
        {
            _distanceInMeter = valueInMeter;
        }

        // Length value in meter always.
        public double ValueInMeter
        {
            get { return _distanceInMeter; }
            set { _distanceInMeter = value; }
        }
        // Length value in decimeter always.
        public double ValueInDecimeter
        {
            get { return _distanceInMeter * 10.0; }
            set { _distanceInMeter = value / 10.0; }
        }
        // Length value in centimeter always.
        public double ValueInCentimeter
        {
            get { return _distanceInMeter * 100.0; }
            set { _distanceInMeter = value / 100.0; }
        }
        // Length value in millimeter always.
        public double ValueInMillimeter
        {
            get { return _distanceInMeter * 1000.0; }
            set { _distanceInMeter = value / 1000.0; }
        }

        public void SetUserSpecValue(double distanceValue, LengthUnit userSpecUnit)
        {
            _userSpecUnit = userSpecUnit;
            _distanceType = LengthValueType.UserSpecified;
            _userSpecDistance = distanceValue;
        }

        public double GetUserSpecValue(out LengthUnit userSpecUnit)
        {
            userSpecUnit = _userSpecUnit;
            // The user value is returned as stored, in its own unit.
            return GetValue(LengthValueType.UserSpecified);
        }

        public double GetValue()
        {
            return GetValue(_baseUnit, _distanceType);
        }
        public double GetValue(LengthValueType vType)
        {
            return GetValue(LengthUnit.Meter, vType);
        }
        /// <summary>
        /// Picks the meter value or the user value by vType, then multiplies by 10, 100 or 1000 for
        /// decimeter, centimeter or millimeter; any other unit returns it unscaled. Example: 1.25 m
        /// asked for in Centimeter gives 125.
        /// </summary>
        public double GetValue(LengthUnit unit, LengthValueType vType)
        {
            double value = _distanceInMeter;
            if (vType == LengthValueType.UserSpecified)
            {
                value = _userSpecDistance;
            }

            double retVal;
            switch (unit)
            {
                case LengthUnit.Meter:      retVal = value; break;
                case LengthUnit.Decimeter:  retVal = value * 10.0; break;
                case LengthUnit.Centimeter: retVal = value * 100.0; break;
                case LengthUnit.Millimeter: retVal = value * 1000.0; break;
                default:                    retVal = value; break;
            }
            return retVal;
        }

        public static implicit operator double(SfLengthValue aLength)
        {
            return aLength.ValueInMeter;
        }
        public static implicit operator SfLengthValue(double aValue)
        {
            return new SfLengthValue(aValue);
        }

        /// <summary>
        /// A user-specified value prints with the unit's enum name in brackets and current-culture
        /// number formatting. A meter value prints with up to nine decimals in invariant culture,
        /// so 12.5 gives "12.5 [m]".
        /// </summary>
        public static implicit operator string(SfLengthValue aLength)
        {
            string retString;
            if (aLength._distanceType == LengthValueType.UserSpecified)
            {
                LengthUnit aUnit;
                retString = aLength.GetUserSpecValue(out aUnit).ToString();
                retString += " [" + aUnit.ToString("G") + "]";
            }
            else
            {
                retString = aLength.ValueInMeter.ToString("0.#########", System.Globalization.CultureInfo.InvariantCulture) + " [m]";
            }
            return retString;
        }
        public static implicit operator SfLengthValue(string aValue)
        {
            aValue = aValue.TrimStart();
            aValue += " ";
            int indx = aValue.IndexOf(" ");

            if (indx < 1)
            {
                return null;
            }

            return new SfLengthValue(Convert.ToDouble(aValue.Substring(0, indx), System.Globalization.CultureInfo.InvariantCulture));
        }

        public override string ToString()
        {
            return _distanceInMeter.ToString("0.#########", System.Globalization.CultureInfo.InvariantCulture) + " [m]";
        }

    }
}
