// Stand-in for the QuantityTypes library (namespace QuantityTypes): a force times a time times a length, held in newton second metres.
using System;

namespace QuantityTypes
{
    public struct ForceTimeLength : IQuantity<ForceTimeLength>, IFormattable, IComparable
    {
        private double value;

        public ForceTimeLength(double value)
        {
            this.value = value;
        }

        [Unit("N*s*m", true)]
        public static ForceTimeLength NewtonSecondMetre { get { return new ForceTimeLength(1); } }

        public double Value
        {
            get { return value; }
        }

        public static ForceTimeLength Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            ForceTimeLength result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static ForceTimeLength operator *(double x, ForceTimeLength y)
        {
            return new ForceTimeLength(x * y.value);
        }

        public static ForceTimeLength operator *(ForceTimeLength x, double y)
        {
            return new ForceTimeLength(x.value * y);
        }

        public static ForceTimeLength operator /(ForceTimeLength x, double y)
        {
            return new ForceTimeLength(x.value / y);
        }

        public static double operator /(ForceTimeLength x, ForceTimeLength y)
        {
            return x.value / y.value;
        }

        public static ForceTimeLength operator +(ForceTimeLength x, ForceTimeLength y)
        {
            return new ForceTimeLength(x.value + y.value);
        }

        public static ForceTimeLength operator -(ForceTimeLength x, ForceTimeLength y)
        {
            return new ForceTimeLength(x.value - y.value);
        }


        public static bool operator ==(ForceTimeLength x, ForceTimeLength y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(ForceTimeLength x, ForceTimeLength y)
        {
            return x.value != y.value;
        }

        public static bool operator <(ForceTimeLength x, ForceTimeLength y)
        {
            return x.value < y.value;
        }

        public static bool operator >(ForceTimeLength x, ForceTimeLength y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(ForceTimeLength x, ForceTimeLength y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(ForceTimeLength x, ForceTimeLength y)
        {
            return x.value >= y.value;
        }

        public static ForceTimeLength operator -(ForceTimeLength x)
        {
            return new ForceTimeLength(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((ForceTimeLength)obj).value);
        }

        public double ConvertTo(ForceTimeLength unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((ForceTimeLength)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new ForceTimeLength(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new ForceTimeLength(value + ((ForceTimeLength)x).value);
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
            return obj is ForceTimeLength other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
