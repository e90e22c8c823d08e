// Stand-in for the QuantityTypes library (namespace QuantityTypes): a length, held in metres.
using System;

namespace QuantityTypes
{
    public struct Length : IQuantity<Length>, IFormattable
    {
        private double value;

        public Length(double value)
        {
            this.value = value;
        }

        [Unit("m", true)]
        public static Length Metre { get { return new Length(1); } }

        public double Value
        {
            get { return value; }
        }

        public static Length Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Length result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Length operator *(double x, Length y)
        {
            return new Length(x * y.value);
        }

        public static Length operator -(Length x, Length y)
        {
            return new Length(x.value - y.value);
        }

        public double ConvertTo(Length unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Length)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Length(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Length(value + ((Length)x).value);
        }

        public void SetFromString(string s, IUnitProvider provider)
        {
            value = Parse(s, provider).value;
        }

        public override string ToString()
        {
            return ToString(null, UnitProvider.Default);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            var unitProvider = formatProvider as IUnitProvider ?? UnitProvider.Default;
            return unitProvider.Format(format, formatProvider, this);
        }
    }
}
