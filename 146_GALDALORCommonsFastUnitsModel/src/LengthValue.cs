namespace GALDALOR.Commons.FastUnits.Model
{
    /// <summary>
    ///     Represents a length, i.e. <c>Distance</c> between two <see cref="GALDALOR.Commons.FastUnits.Model.Frame" />s in
    ///     meter.<br />
    ///     If another unit is required for calculation you can use the conversion functions like <see
    ///     cref="MathUnitHelper.MeterToCentimeter(System.Double)" />
    ///     .
    /// </summary>
    /// <remarks>Explicit Convert to double also means distance in meter.</remarks>
    public class LengthValue
    {
        #region [Members]

        /// <summary>
        /// Meters is the only stored unit. Every other unit is derived on read and write, e.g. 1.5
        /// m reads as 150 cm and 1500 mm.
        /// </summary>
        private double _distanceInMeter;

        #endregion

        #region [CTORs]

        /// <summary>
        ///     Provides a full constructor for this <see cref="LengthValue" /> setting the length to <c>0</c>.
        /// </summary>
        public LengthValue()
        {
        }

        /// <param name="valueInMeter">The length in meter</param>
        public LengthValue(double valueInMeter)
        {
            // No range check, so negative, NaN and infinite lengths are kept as given.
            _distanceInMeter = valueInMeter;
        }

        #endregion

        #region [Properties]

        /// <summary>
        ///     Gets or sets the value in meter, i.e. basically no conversion will be done when you get the value.
        /// </summary>
        public double ValueInMeter
        {
            get { return _distanceInMeter; }
            set { _distanceInMeter = value; }
        }

        /// <summary>
        ///     Gets or sets the value in decimeter.
        /// </summary>
        public double ValueInDecimeter
        {
            get { return _distanceInMeter * 10d; }
            set { _distanceInMeter = value / 10d; }
        }

        /// <summary>
        ///     Gets or sets the value in cm.
        /// </summary>
        public double ValueInCentimeter
        {
            get { return _distanceInMeter * 100d; }
            set { _distanceInMeter = value / 100d; }
        }

        /// <summary>
        ///     Gets or sets the value in millimeter.
        /// </summary>
        public double ValueInMillimeter
        {
            get { return _distanceInMeter * 1000d; }
            // Setting 250 mm stores 0.25 m. Binary floating point means a value set in one unit
            // may not read back exactly in another.
            set { _distanceInMeter = value / 1000d; }
        }

        #endregion

        #region [Operators]

        /// <summary>
        ///     Returns the current value of the <see cref="Model.LengthValue" />, i.e. Distance in meter.
        /// </summary>
        /// <param name="anotherLength">The existing <see cref="Model.LengthValue" />.</param>
        /// <returns>The distance in meter.</returns>
        public static implicit operator double(LengthValue anotherLength)
        {
            // LengthValue is a class, so converting a null reference dereferences null and throws
            // NullReferenceException instead of yielding 0.
            var lengthInMeter = anotherLength.ValueInMeter;
            return lengthInMeter;
        }


        /// <summary>
        ///     Will create a new <see cref="Model.LengthValue" /> with the anotherValue as the new value in meter.
        /// </summary>
        /// <param name="anotherValue">The value.
        /// <br />No further calaculation will be done.</param>
        /// <returns>A new <see cref="Model.LengthValue" /></returns>
        public static implicit operator LengthValue(double anotherValue)
        {
            // Every implicit conversion allocates a new instance, so assigned doubles never share
            // state.
            return new LengthValue(anotherValue);
        }

        #endregion

        #region [Functions]

        /// <summary>
        ///     Creates a new instance of the current <see cref="LengthValue" />.<br />
        ///     Only objects or classes do but not basic value types like int or double contain changeble values
        /// </summary>
        /// <returns></returns>
        public LengthValue CreateCopy()
        {
            // Instances are mutable reference objects, so callers that want to change a length
            // without affecting other holders of the same instance need this separate object.
            return new LengthValue(_distanceInMeter);
        }

        /// <summary>
        ///     Returns a string that represents the <see cref="GALDALOR.Commons.FastUnits.Model.LengthValue" /> in meter.
        /// </summary>
        /// <returns>
        ///     A string that represents the current
        ///     <see cref="GALDALOR.Commons.FastUnits.Model.LengthValue" /> in meter.
        /// </returns>
        public override string ToString()
        {
            // Concatenation formats the double with the current culture, so the decimal separator
            // varies by locale, e.g. "1.5 [m]" or "1,5 [m]".
            return _distanceInMeter + " [m]";
        }

        #endregion
    }
}
