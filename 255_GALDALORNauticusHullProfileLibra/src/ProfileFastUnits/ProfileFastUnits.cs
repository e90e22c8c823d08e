/*
 * Provides small mutable unit wrappers, each holding one double in a fixed storage unit, with
 * properties that convert to other units on read and write. Each converts implicitly to a double
 * in its storage unit, with null giving 0. Converting a double back goes through the one-argument
 * constructor, whose unit is not always the storage unit, so for density and stress a round trip
 * changes the number. CreateCopy makes a new wrapper with the same stored value, and ToString
 * prints the value with a unit suffix.
 */
using System;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits
{
    /// <summary>
    /// Stores radians; degrees are derived. For example, setting ValueInDegrees to 90 stores π/2.
    /// </summary>
    internal class PfAngleValue
    {
        private double _angleInRadians;
        internal PfAngleValue(double valueInRadians)
        {
            _angleInRadians = valueInRadians;
        }

        internal double ValueInRadians
        {
            get { return _angleInRadians; }
            set { _angleInRadians = value; }
        }
        internal double ValueInDegrees
        {
            get { return _angleInRadians * 180 / System.Math.PI; }
            set { _angleInRadians = value * System.Math.PI / 180; }
        }

        /// <summary>
        /// A null wrapper converts to 0 instead of throwing.
        /// </summary>
        public static implicit operator double(PfAngleValue anotherAngle)
        {
            if (anotherAngle == null)
                return 0;
            return anotherAngle.ValueInRadians;
        }
        /// <summary>
        /// The double is taken as radians.
        /// </summary>
        public static implicit operator PfAngleValue(double anotherValue)
        {
            return new PfAngleValue(anotherValue);
        }

        public PfAngleValue CreateCopy()
        {
            return new PfAngleValue(_angleInRadians);
        }
        public override string ToString()
        {
            // Printed in degrees even though the value is stored in radians.
            return ValueInDegrees.ToString() + " [Degrees]";
        }
    }


    /// <summary>
    /// Stores square metres: 1 m² equals 10,000 cm² or 1,000,000 mm², so setting 25 cm² stores
    /// 0.0025.
    /// </summary>
    internal class PfAreaValue
    {
        private double _areaInSquareMeters;
        public PfAreaValue()
        {
            _areaInSquareMeters = 0;
        }
        public PfAreaValue(double valueInSquareMeter)
        {
            _areaInSquareMeters = valueInSquareMeter;
        }
        public double ValueInSquareMeter
        {
            get { return _areaInSquareMeters; }
            set { _areaInSquareMeters = value; }
        }
        public double ValueInSquareCentimeter
        {
            get { return _areaInSquareMeters * 10000; }
            set { _areaInSquareMeters = value / 10000; }
        }
        public double ValueInSquareMilliMeter
        {
            get { return _areaInSquareMeters * 1000000; }
            set { _areaInSquareMeters = value / 1000000; }
        }




        public static implicit operator double(PfAreaValue anotherArea)
        {
            if (anotherArea == null)
                return 0;
            return anotherArea.ValueInSquareMeter;
        }
        /// <summary>
        /// The double is taken as square metres, matching the conversion to double.
        /// </summary>
        public static implicit operator PfAreaValue(double anotherValue)
        {
            return new PfAreaValue(anotherValue);
        }
        public PfAreaValue CreateCopy()
        {
            return new PfAreaValue(_areaInSquareMeters);
        }
        public override string ToString()
        {
            return _areaInSquareMeters.ToString() + " [m2]";
        }
    }


    /// <summary>
    /// Stores kg/m³, but the one-argument constructor takes kg/dm³ and multiplies by 1000.
    /// </summary>
    internal class PfDensityValue
    {
        private double _densityInKgPerCubicMeters;
        public PfDensityValue()
        {
            _densityInKgPerCubicMeters = 0;
        }
        /// <summary>
        /// Example: 7.85 kg/dm³ is stored as 7850 kg/m³.
        /// </summary>
        public PfDensityValue(double valueInKgPerCubicDeciMeter)
        {
            _densityInKgPerCubicMeters = valueInKgPerCubicDeciMeter * 1000;
        }
        public double ValueInKgPerCubicMeter
        {
            get { return _densityInKgPerCubicMeters; }
            set { _densityInKgPerCubicMeters = value; }
        }
        public double ValueInKgPerCubicDeciMeter
        {
            get { return _densityInKgPerCubicMeters / 1000; }
            set { _densityInKgPerCubicMeters = value * 1000; }
        }


        public static implicit operator double(PfDensityValue anotherDensity)
        {
            if (anotherDensity == null)
                return 0;
            return anotherDensity.ValueInKgPerCubicMeter;
        }
        /// <summary>
        /// The double passes through the kg/dm³ constructor, while conversion to double returns
        /// kg/m³. So 7850 converted to a wrapper and back gives 7,850,000.
        /// </summary>
        public static implicit operator PfDensityValue(double anotherValue)
        {
            return new PfDensityValue(anotherValue);
        }
        public PfDensityValue CreateCopy()
        {
            // Passes kg/dm³ to match the constructor, so the copy keeps the same stored value.
            return new PfDensityValue(ValueInKgPerCubicDeciMeter);
        }
        public override string ToString()
        {
            return ValueInKgPerCubicDeciMeter.ToString() + " [kg/dm3]";
        }

    }


    /// <summary>
    /// Stores metres to the fourth power: 1 m⁴ equals 1e8 cm⁴, so 5000 cm⁴ is stored as 0.00005.
    /// </summary>
    internal class PfInertiaValue
    {
        private double _valueInQuadroMeter;

        internal PfInertiaValue(double valueInQuadroMeter)
        {
            _valueInQuadroMeter = valueInQuadroMeter;
        }
        public double ValueInQuadroMeter
        {
            get { return _valueInQuadroMeter; } 
            set { _valueInQuadroMeter = value; } 
        }
        public double ValueInQuadroCentimeters
        {
            get { return _valueInQuadroMeter * 100000000; } 
            set { _valueInQuadroMeter = value / 100000000; } 
        }

        public static implicit operator double(PfInertiaValue anotherInertia)
        {
            if (anotherInertia == null)
                return 0;
            return anotherInertia.ValueInQuadroMeter;
        }
        public static implicit operator PfInertiaValue(double anotherValue)
        {
            return new PfInertiaValue(anotherValue);
        }
        public PfInertiaValue CreateCopy()
        {
            return new PfInertiaValue(_valueInQuadroMeter);
        }

        public override string ToString()
        {
            return _valueInQuadroMeter.ToString() + " [m4]";
        }
    }



    /// <summary>
    /// Stores metres; the parameterless constructor leaves the field at 0. Setting
    /// ValueInMillimeter to 12 stores 0.012.
    /// </summary>
    internal class PfLengthValue
    {
        private double _distanceInMeter;
        public PfLengthValue()
        {
        }
        public PfLengthValue(double valueInMeter)
        {
            _distanceInMeter = valueInMeter;
        }
        public double ValueInMeter
        {
            get { return _distanceInMeter; }
            set { _distanceInMeter = value; }
        }
        public double ValueInDecimeter
        {
            get { return _distanceInMeter * 10; }
            set { _distanceInMeter = value / 10; }
        }
        public double ValueInCentimeter
        {
            get { return _distanceInMeter * 100; }
            set { _distanceInMeter = value / 100; }
        }
        public double ValueInMillimeter
        {
            get { return _distanceInMeter * 1000; }
            set { _distanceInMeter = value / 1000; }
        }

        public static implicit operator double(PfLengthValue anotherLength)
        {
            if (anotherLength == null)
                return 0;
            return anotherLength.ValueInMeter;
        }
        public static implicit operator PfLengthValue(double anotherValue)
        {
            return new PfLengthValue(anotherValue);
        }
        public PfLengthValue CreateCopy()
        {
            return new PfLengthValue(_distanceInMeter);
        }
        public override string ToString()
        {
            return _distanceInMeter.ToString() + " [m]";
        }
    }



    /// <summary>
    /// Stores cubic metres, with 1 m³ equal to 1e6 cm³. ToString prints cm³, so a stored 0.0005
    /// shows as 500 [cm3].
    /// </summary>
    internal class PfSecModValue
    {
        private double _valueInCubicMeter;

        internal PfSecModValue(double valueInCubicMeter)
        {
            _valueInCubicMeter = valueInCubicMeter;
        }
        public double ValueInCubicMeter
        {
            get { return _valueInCubicMeter; }
            set { _valueInCubicMeter = value; }
        }
        public double ValueInCubicCentimeter
        {
            get { return _valueInCubicMeter * 1000000; }
            set { _valueInCubicMeter = value / 1000000; }
        }


        public static implicit operator double(PfSecModValue anotherSecMod)
        {
            if (anotherSecMod == null)
                return 0;
            return anotherSecMod.ValueInCubicMeter;
        }
        public static implicit operator PfSecModValue(double anotherValue)
        {
            return new PfSecModValue(anotherValue);
        }

        public PfSecModValue CreateCopy()
        {
            return new PfSecModValue(_valueInCubicMeter);
        }

        public override string ToString()
        {
            return ValueInCubicCentimeter.ToString() + " [cm3]";
        }
    }
    /// <summary>
    /// Stores pascals, but the one-argument constructor takes megapascals. For example, 235 becomes
    /// 235,000,000 Pa.
    /// </summary>
    internal class PfStressValue
    {
        private double _stressInPascal;

        public PfStressValue()
        {
            _stressInPascal = 0;
        }
        public PfStressValue(double valueInMegaPascal)
        {
            _stressInPascal = valueInMegaPascal * 1000000;
        }
        public double ValueInPascal
        {
            get { return _stressInPascal; }
            set { _stressInPascal = value; }
        }
        public double ValueInMegaPascal
        {
            get { return _stressInPascal / 1000000; }
            set { _stressInPascal = value * 1000000; }
        }


        public static implicit operator double(PfStressValue anotherValue)
        {
            if (anotherValue == null)
                return 0;
            return anotherValue.ValueInPascal;
        }
        /// <summary>
        /// Conversion to double returns pascals, while this path treats the double as megapascals,
        /// so a round trip multiplies the number by 1e6.
        /// </summary>
        public static implicit operator PfStressValue(double anotherValue)
        {
            return new PfStressValue(anotherValue);
        }

        public PfStressValue CreateCopy()
        {
            // Copies through megapascals to match the constructor's unit.
            return new PfStressValue(ValueInMegaPascal);
        }

        public override string ToString()
        {
            return ValueInMegaPascal.ToString() + " [MPa]";
        }
    }


    /// <summary>
    /// The field holds the m⁶ value multiplied by 1e6. Cm⁶ is the field times another 1e6, since 1
    /// m⁶ equals 1e12 cm⁶.
    /// </summary>
    internal class PfWarpingValue
    {
        private double _valueInHexDecimeter;

        public PfWarpingValue()
        {
            _valueInHexDecimeter = 0;
        }
        /// <summary>
        /// Takes m⁶ and scales by 1e6 into the field's unit.
        /// </summary>
        internal PfWarpingValue(double valueInMeter6)
        {
            _valueInHexDecimeter = valueInMeter6 * 1000000;
        }
        public double ValueInMeter6
        {
            get { return _valueInHexDecimeter / 1000000; }
            set { _valueInHexDecimeter = value * 1000000; }
        }
        public double ValueInCentimeters6
        {
            get { return _valueInHexDecimeter * 1000000; }
            set { _valueInHexDecimeter = value / 1000000; }
        }


        public static implicit operator double(PfWarpingValue anotherCw)
        {
            if (anotherCw == null)
                return 0;
            return anotherCw.ValueInMeter6;
        }
        /// <summary>
        /// Both directions use m⁶, so unlike density and stress a round trip through double keeps
        /// the number.
        /// </summary>
        public static implicit operator PfWarpingValue(double anotherValue)
        {
            return new PfWarpingValue(anotherValue);
        }

        public PfWarpingValue CreateCopy()
        {
            // Divides back to m⁶ because the constructor scales its argument up again.
            return new PfWarpingValue(_valueInHexDecimeter / 1000000);
        }

        public override string ToString()
        {
            return (_valueInHexDecimeter / 1000000).ToString() + " [m6]";
        }
    }

}
