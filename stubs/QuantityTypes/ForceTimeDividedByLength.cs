// Stand-in for the QuantityTypes library (namespace QuantityTypes): a force times a time divided by a length, held in newton seconds per metre.
using System;

namespace QuantityTypes
{
    public struct ForceTimeDividedByLength : IQuantity<ForceTimeDividedByLength>, IFormattable, IComparable
    {
        private double value;

        public ForceTimeDividedByLength(double value)
        {
            this.value = value;
        }

        [Unit("N*s/m", true)]
        public static ForceTimeDividedByLength NewtonSecondPerMetre { get { return new ForceTimeDividedByLength(1); } }

        public double Value
        {
            get { return value; }
        }

        public static ForceTimeDividedByLength Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            ForceTimeDividedByLength result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static ForceTimeDividedByLength operator *(double x, ForceTimeDividedByLength y)
        {
            return new ForceTimeDividedByLength(x * y.value);
        }

        public static ForceTimeDividedByLength operator *(ForceTimeDividedByLength x, double y)
        {
            return new ForceTimeDividedByLength(x.value * y);
        }

        public static ForceTimeDividedByLength operator /(ForceTimeDividedByLength x, double y)
        {
            return new ForceTimeDividedByLength(x.value / y);
        }

        public static double operator /(ForceTimeDividedByLength x, ForceTimeDividedByLength y)
        {
            return x.value / y.value;
        }

        public static ForceTimeDividedByLength operator +(ForceTimeDividedByLength x, ForceTimeDividedByLength y)
        {
            return new ForceTimeDividedByLength(x.value + y.value);
        }

        public static ForceTimeDividedByLength operator -(ForceTimeDividedByLength x, ForceTimeDividedByLength y)
        {
            return new ForceTimeDividedByLength(x.value - y.value);
        }


        public static bool operator ==(ForceTimeDividedByLength x, ForceTimeDividedByLength y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(ForceTimeDividedByLength x, ForceTimeDividedByLength y)
        {
            return x.value != y.value;
        }

        public static bool operator <(ForceTimeDividedByLength x, ForceTimeDividedByLength y)
        {
            return x.value < y.value;
        }

        public static bool operator >(ForceTimeDividedByLength x, ForceTimeDividedByLength y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(ForceTimeDividedByLength x, ForceTimeDividedByLength y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(ForceTimeDividedByLength x, ForceTimeDividedByLength y)
        {
            return x.value >= y.value;
        }

        public static ForceTimeDividedByLength operator -(ForceTimeDividedByLength x)
        {
            return new ForceTimeDividedByLength(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((ForceTimeDividedByLength)obj).value);
        }

        public double ConvertTo(ForceTimeDividedByLength unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((ForceTimeDividedByLength)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new ForceTimeDividedByLength(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new ForceTimeDividedByLength(value + ((ForceTimeDividedByLength)x).value);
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
            return obj is ForceTimeDividedByLength other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
