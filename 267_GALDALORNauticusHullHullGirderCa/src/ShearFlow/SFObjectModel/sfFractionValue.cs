/*
 * Holds a fraction between 0 and 1, also readable as a percent, with implicit conversions to and
 * from double; the setters clamp out-of-range input to the ends of that range.
 */
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfFractionValue
    {
        private double _fractionValue;

        /// <summary>
        /// The value is stored as given; clamping happens only in the two setters.
        /// </summary>
        private SfFractionValue(double fractionValue)
        {
            this._fractionValue = fractionValue;
        }
        /// <summary>
        /// Copies the source's value, so a later change to either object leaves the other as it is.
        /// </summary>
        public SfFractionValue(SfFractionValue fractionValue)
        {
            this._fractionValue = fractionValue.FractionValue;
        }

        // Fraction value
        public double FractionValue
        {
            get { return this._fractionValue; }
            set 
            { 
                this._fractionValue = value;
                if (this._fractionValue < 0.0)
                {
                    this._fractionValue = 0.0;
                }
                if (this._fractionValue > 1.0)
                {
                    this._fractionValue = 1.0;
                }
            }
        }
        // Value in percent
        public double ValueInPercent
        {
            get { return this._fractionValue * 100.0; }
            // Percent input is divided by 100 before clamping: 150 stores 1.0, -20 stores 0.0 and
            // 35 stores 0.35.
            set
            {
                this._fractionValue = value / 100.0;
                if (this._fractionValue < 0.0)
                {
                    this._fractionValue = 0.0;
                }
                if (this._fractionValue > 1.0)
                {
                    this._fractionValue = 1.0;
                }
            }
        }
        public static implicit operator double(SfFractionValue aValue)
        {
            return aValue.FractionValue;
        }
        public static implicit operator SfFractionValue(double aValue)
        {
            return new SfFractionValue(aValue);
        }
        public override string ToString()
        {
            return this.ValueInPercent.ToString() + " [%]";
        }
    }
}
