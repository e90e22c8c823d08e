/*
 * Holds an area in square meters and exposes it in square centimeters and square millimeters by
 * fixed factors; implicit conversions let it pass as a double in square meters.
 */
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfAreaValue
    {
        private double _areaInSquareMeters;

        public SfAreaValue()
        {
            _areaInSquareMeters = 0.0;
        }

        public SfAreaValue(double valueInSquareMeter)
        {
            _areaInSquareMeters = valueInSquareMeter;
        }

        // Area in square meter
        public double ValueInSquareMeter
        {
            get { return _areaInSquareMeters; }
            set { _areaInSquareMeters = value; }
        }
        // Area in square centimeter
        public double ValueInSquareCentimeter
        {
            // The factor 10000 is 100 squared: 0.012 m2 reads 120 cm2 here and 12000 mm2 from the
            // millimeter property.
            get { return _areaInSquareMeters * 10000.0; }
            set { _areaInSquareMeters = value / 10000.0; }
        }
        // Area in square millimeter
        public double ValueInSquareMilliMeter
        {
            get { return _areaInSquareMeters * 1000000.0; }
            set { _areaInSquareMeters = value / 1000000.0; }
        }

        public static implicit operator double(SfAreaValue anArea)
        {
            return anArea.ValueInSquareMeter;
        }
        /// <summary>
        /// A double converted implicitly is taken as square meters.
        /// </summary>
        public static implicit operator SfAreaValue(double aValue)
        {
            return new SfAreaValue(aValue);
        }
        public override string ToString()
        {
            return _areaInSquareMeters.ToString() + " [m2]";
        }
    }
}
