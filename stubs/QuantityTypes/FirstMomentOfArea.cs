// Stand-in for the QuantityTypes library (namespace QuantityTypes): a first moment of area, held in cubic metres.
using System;

namespace QuantityTypes
{
    public struct FirstMomentOfArea : IQuantity<FirstMomentOfArea>, IFormattable, IComparable
    {
        private double value;

        public FirstMomentOfArea(double value)
        {
            this.value = value;
        }

        [Unit("m^3", true)]
        public static FirstMomentOfArea CubicMetre { get { return new FirstMomentOfArea(1); } }

        public double Value
        {
            get { return value; }
        }

        public static FirstMomentOfArea Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            FirstMomentOfArea result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static FirstMomentOfArea operator *(double x, FirstMomentOfArea y)
        {
            return new FirstMomentOfArea(x * y.value);
        }

        public static FirstMomentOfArea operator *(FirstMomentOfArea x, double y)
        {
            return new FirstMomentOfArea(x.value * y);
        }

        public static FirstMomentOfArea operator /(FirstMomentOfArea x, double y)
        {
            return new FirstMomentOfArea(x.value / y);
        }

        public static double operator /(FirstMomentOfArea x, FirstMomentOfArea y)
        {
            return x.value / y.value;
        }

        public static FirstMomentOfArea operator +(FirstMomentOfArea x, FirstMomentOfArea y)
        {
            return new FirstMomentOfArea(x.value + y.value);
        }

        public static FirstMomentOfArea operator -(FirstMomentOfArea x, FirstMomentOfArea y)
        {
            return new FirstMomentOfArea(x.value - y.value);
        }


        public static bool operator ==(FirstMomentOfArea x, FirstMomentOfArea y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(FirstMomentOfArea x, FirstMomentOfArea y)
        {
            return x.value != y.value;
        }

        public static bool operator <(FirstMomentOfArea x, FirstMomentOfArea y)
        {
            return x.value < y.value;
        }

        public static bool operator >(FirstMomentOfArea x, FirstMomentOfArea y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(FirstMomentOfArea x, FirstMomentOfArea y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(FirstMomentOfArea x, FirstMomentOfArea y)
        {
            return x.value >= y.value;
        }

        public static FirstMomentOfArea operator -(FirstMomentOfArea x)
        {
            return new FirstMomentOfArea(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((FirstMomentOfArea)obj).value);
        }

        public double ConvertTo(FirstMomentOfArea unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((FirstMomentOfArea)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new FirstMomentOfArea(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new FirstMomentOfArea(value + ((FirstMomentOfArea)x).value);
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

        public override bool Equals(object obj)
        {
            return obj is FirstMomentOfArea other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
