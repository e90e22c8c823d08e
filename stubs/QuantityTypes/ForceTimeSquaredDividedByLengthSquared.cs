// Stand-in for the QuantityTypes library (namespace QuantityTypes): a force times a time squared divided by a length squared, held in newton square seconds per square metre.
using System;

namespace QuantityTypes
{
    public struct ForceTimeSquaredDividedByLengthSquared : IQuantity<ForceTimeSquaredDividedByLengthSquared>, IFormattable, IComparable
    {
        private double value;

        public ForceTimeSquaredDividedByLengthSquared(double value)
        {
            this.value = value;
        }

        [Unit("N*s^2/m^2", true)]
        public static ForceTimeSquaredDividedByLengthSquared NewtonSecondSquaredPerMetreSquared { get { return new ForceTimeSquaredDividedByLengthSquared(1); } }

        public double Value
        {
            get { return value; }
        }

        public static ForceTimeSquaredDividedByLengthSquared Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            ForceTimeSquaredDividedByLengthSquared result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static ForceTimeSquaredDividedByLengthSquared operator *(double x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return new ForceTimeSquaredDividedByLengthSquared(x * y.value);
        }

        public static ForceTimeSquaredDividedByLengthSquared operator *(ForceTimeSquaredDividedByLengthSquared x, double y)
        {
            return new ForceTimeSquaredDividedByLengthSquared(x.value * y);
        }

        public static ForceTimeSquaredDividedByLengthSquared operator /(ForceTimeSquaredDividedByLengthSquared x, double y)
        {
            return new ForceTimeSquaredDividedByLengthSquared(x.value / y);
        }

        public static double operator /(ForceTimeSquaredDividedByLengthSquared x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return x.value / y.value;
        }

        public static ForceTimeSquaredDividedByLengthSquared operator +(ForceTimeSquaredDividedByLengthSquared x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return new ForceTimeSquaredDividedByLengthSquared(x.value + y.value);
        }

        public static ForceTimeSquaredDividedByLengthSquared operator -(ForceTimeSquaredDividedByLengthSquared x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return new ForceTimeSquaredDividedByLengthSquared(x.value - y.value);
        }


        public static bool operator ==(ForceTimeSquaredDividedByLengthSquared x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(ForceTimeSquaredDividedByLengthSquared x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return x.value != y.value;
        }

        public static bool operator <(ForceTimeSquaredDividedByLengthSquared x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return x.value < y.value;
        }

        public static bool operator >(ForceTimeSquaredDividedByLengthSquared x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(ForceTimeSquaredDividedByLengthSquared x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(ForceTimeSquaredDividedByLengthSquared x, ForceTimeSquaredDividedByLengthSquared y)
        {
            return x.value >= y.value;
        }

        public static ForceTimeSquaredDividedByLengthSquared operator -(ForceTimeSquaredDividedByLengthSquared x)
        {
            return new ForceTimeSquaredDividedByLengthSquared(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((ForceTimeSquaredDividedByLengthSquared)obj).value);
        }

        public double ConvertTo(ForceTimeSquaredDividedByLengthSquared unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((ForceTimeSquaredDividedByLengthSquared)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new ForceTimeSquaredDividedByLengthSquared(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new ForceTimeSquaredDividedByLengthSquared(value + ((ForceTimeSquaredDividedByLengthSquared)x).value);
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
            return obj is ForceTimeSquaredDividedByLengthSquared other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
