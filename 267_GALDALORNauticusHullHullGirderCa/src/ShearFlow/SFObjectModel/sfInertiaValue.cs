/*
 * Holds a second moment of area in meters to the fourth power, with a centimeter view and implicit
 * conversions so it can serve as a plain double.
 */
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfInertiaValue
    {
        private double _valueInQuadroMeter;

        private SfInertiaValue(double valueInQuadroMeter)
        {
            _valueInQuadroMeter = valueInQuadroMeter;
        }

        // Value in quadro meter
        public double ValueInQuadroMeter
        {
            get { return _valueInQuadroMeter; }
            set { _valueInQuadroMeter = value; }
        }
        // Value in quadro centimeters
        public double ValueInQuadroCentimeters
        {
            // The factor 1e8 is 100 to the fourth power: 0.5 m4 reads 5e7 cm4, and setting 2e8 cm4
            // stores 2 m4.
            get { return _valueInQuadroMeter * 100000000.0; }
            set { _valueInQuadroMeter = value / 100000000.0; }
        }

        public static implicit operator double(SfInertiaValue anArea)
        {
            return anArea.ValueInQuadroMeter;
        }
        public static implicit operator SfInertiaValue(double aValue)
        {
            return new SfInertiaValue(aValue);
        }
        public override string ToString()
        {
            return _valueInQuadroMeter.ToString() + " [m4]";
        }
    }
}
