/*
 * Wraps a shear flow stored in N/m, with a view in N/mm and implicit conversions to and from
 * double, so that values can be used directly in double arithmetic.
 */
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfShearFlowValue
    {
        private double _shearFlowInNewtonOnMeter = 0.0;

        /// <summary>
        /// The constructor is private, so instances come only from the implicit conversion from
        /// double, taken as N/m.
        /// </summary>
        private SfShearFlowValue(double valueInNewtonOnMeter)
        {
            _shearFlowInNewtonOnMeter = valueInNewtonOnMeter;
        }
            
        public double ValueInNewtonOnMeter
        {
            get => _shearFlowInNewtonOnMeter;
            set => _shearFlowInNewtonOnMeter = value;
        }

        public double ValueInNewtonOnMillimeter
        {
            // Divides by 1000: 5000 N/m reads as 5 N/mm, and writing 5 stores 5000.
            get => _shearFlowInNewtonOnMeter / 1000.0;
            set => _shearFlowInNewtonOnMeter = value * 1000.0;
        }

        /// <summary>
        /// Converting a null value throws, since the property is read on it.
        /// </summary>
        public static implicit operator double(SfShearFlowValue anArea)
        {
            return anArea.ValueInNewtonOnMeter;
        }

        public static implicit operator SfShearFlowValue(double aValue)
        {
            return new SfShearFlowValue(aValue);
        }

        public override string ToString()
        {
            return $"{_shearFlowInNewtonOnMeter} [N/m]";
        }
    }
}
