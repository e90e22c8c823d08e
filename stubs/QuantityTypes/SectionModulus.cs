// Stand-in for the QuantityTypes library (namespace QuantityTypes): a section modulus, held in cubic metres.
using System;

namespace QuantityTypes
{
    public struct SectionModulus : IQuantity<SectionModulus>, IFormattable, IComparable
    {
        private double value;

        public SectionModulus(double value)
        {
            this.value = value;
        }

        [Unit("m^3", true)]
        public static SectionModulus CubicMetre { get { return new SectionModulus(1); } }

        public double Value
        {
            get { return value; }
        }

        public static SectionModulus Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            SectionModulus result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static SectionModulus operator *(double x, SectionModulus y)
        {
            return new SectionModulus(x * y.value);
        }

        public static SectionModulus operator *(SectionModulus x, double y)
        {
            return new SectionModulus(x.value * y);
        }

        public static SectionModulus operator /(SectionModulus x, double y)
        {
            return new SectionModulus(x.value / y);
        }

        public static double operator /(SectionModulus x, SectionModulus y)
        {
            return x.value / y.value;
        }

        public static SectionModulus operator +(SectionModulus x, SectionModulus y)
        {
            return new SectionModulus(x.value + y.value);
        }

        public static SectionModulus operator -(SectionModulus x, SectionModulus y)
        {
            return new SectionModulus(x.value - y.value);
        }


        public static bool operator ==(SectionModulus x, SectionModulus y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(SectionModulus x, SectionModulus y)
        {
            return x.value != y.value;
        }

        public static bool operator <(SectionModulus x, SectionModulus y)
        {
            return x.value < y.value;
        }

        public static bool operator >(SectionModulus x, SectionModulus y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(SectionModulus x, SectionModulus y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(SectionModulus x, SectionModulus y)
        {
            return x.value >= y.value;
        }

        public static SectionModulus operator -(SectionModulus x)
        {
            return new SectionModulus(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((SectionModulus)obj).value);
        }

        public double ConvertTo(SectionModulus unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((SectionModulus)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new SectionModulus(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new SectionModulus(value + ((SectionModulus)x).value);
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
            return obj is SectionModulus other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
