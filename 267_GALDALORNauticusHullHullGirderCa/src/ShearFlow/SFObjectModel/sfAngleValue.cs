/*
 * Wraps an angle held in radians, with a degree view and implicit conversions to and from double
 * so it can stand in for a plain number in calculations.
 */
using System;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfAngleValue
    {
        private double _angleInRadians;

        private SfAngleValue(double valueInRadians)
        {
            _angleInRadians = valueInRadians;
        }

        // Angle in Radians
        public double ValueInRadians
        {
            get { return _angleInRadians; }
            set { _angleInRadians = value; }
        }
        // Angle in Degrees
        public double ValueInDegrees
        {
            get { return _angleInRadians * 180.0 / Math.PI; }
            set { _angleInRadians = value *Math.PI / 180.0; }
        }

        public static implicit operator double(SfAngleValue anAngle)
        {
            return anAngle.ValueInRadians;
        }
        /// <summary>
        /// A bare double converts as radians, not degrees: (SfAngleValue)Math.PI reads back 180
        /// through ValueInDegrees.
        /// </summary>
        public static implicit operator SfAngleValue(double aValue)
        {
            return new SfAngleValue(aValue);
        }
        public override string ToString()
        {
            return ValueInDegrees.ToString() + " [Degrees]";
        }
    }
}
