// Stand-in for the QuantityTypes library (namespace QuantityTypes): an energy, held in joules.
using System;

namespace QuantityTypes
{
    public struct Energy : IQuantity<Energy>, IFormattable, IComparable
    {
        private double value;

        public Energy(double value)
        {
            this.value = value;
        }

        [Unit("J", true)]
        public static Energy Joule { get { return new Energy(1); } }

        public double Value
        {
            get { return value; }
        }

        public static Energy Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Energy result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Energy operator *(double x, Energy y)
        {
            return new Energy(x * y.value);
        }

        public static Energy operator *(Energy x, double y)
        {
            return new Energy(x.value * y);
        }

        public static Energy operator /(Energy x, double y)
        {
            return new Energy(x.value / y);
        }

        public static double operator /(Energy x, Energy y)
        {
            return x.value / y.value;
        }

        public static Energy operator +(Energy x, Energy y)
        {
            return new Energy(x.value + y.value);
        }

        public static Energy operator -(Energy x, Energy y)
        {
            return new Energy(x.value - y.value);
        }


        public static bool operator ==(Energy x, Energy y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Energy x, Energy y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Energy x, Energy y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Energy x, Energy y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Energy x, Energy y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Energy x, Energy y)
        {
            return x.value >= y.value;
        }

        public static Energy operator -(Energy x)
        {
            return new Energy(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Energy)obj).value);
        }

        public double ConvertTo(Energy unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Energy)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Energy(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Energy(value + ((Energy)x).value);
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
            return obj is Energy other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
