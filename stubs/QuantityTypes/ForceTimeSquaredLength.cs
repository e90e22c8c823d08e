// Stand-in for the QuantityTypes library (namespace QuantityTypes): a force times a time squared times a length, held in newton square second metres.
using System;

namespace QuantityTypes
{
    public struct ForceTimeSquaredLength : IQuantity<ForceTimeSquaredLength>, IFormattable, IComparable
    {
        private double value;

        public ForceTimeSquaredLength(double value)
        {
            this.value = value;
        }

        [Unit("N*s^2*m", true)]
        public static ForceTimeSquaredLength NewtonSecondSquaredMetre { get { return new ForceTimeSquaredLength(1); } }

        public double Value
        {
            get { return value; }
        }

        public static ForceTimeSquaredLength Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            ForceTimeSquaredLength result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static ForceTimeSquaredLength operator *(double x, ForceTimeSquaredLength y)
        {
            return new ForceTimeSquaredLength(x * y.value);
        }

        public static ForceTimeSquaredLength operator *(ForceTimeSquaredLength x, double y)
        {
            return new ForceTimeSquaredLength(x.value * y);
        }

        public static ForceTimeSquaredLength operator /(ForceTimeSquaredLength x, double y)
        {
            return new ForceTimeSquaredLength(x.value / y);
        }

        public static double operator /(ForceTimeSquaredLength x, ForceTimeSquaredLength y)
        {
            return x.value / y.value;
        }

        public static ForceTimeSquaredLength operator +(ForceTimeSquaredLength x, ForceTimeSquaredLength y)
        {
            return new ForceTimeSquaredLength(x.value + y.value);
        }

        public static ForceTimeSquaredLength operator -(ForceTimeSquaredLength x, ForceTimeSquaredLength y)
        {
            return new ForceTimeSquaredLength(x.value - y.value);
        }


        public static bool operator ==(ForceTimeSquaredLength x, ForceTimeSquaredLength y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(ForceTimeSquaredLength x, ForceTimeSquaredLength y)
        {
            return x.value != y.value;
        }

        public static bool operator <(ForceTimeSquaredLength x, ForceTimeSquaredLength y)
        {
            return x.value < y.value;
        }

        public static bool operator >(ForceTimeSquaredLength x, ForceTimeSquaredLength y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(ForceTimeSquaredLength x, ForceTimeSquaredLength y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(ForceTimeSquaredLength x, ForceTimeSquaredLength y)
        {
            return x.value >= y.value;
        }

        public static ForceTimeSquaredLength operator -(ForceTimeSquaredLength x)
        {
            return new ForceTimeSquaredLength(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((ForceTimeSquaredLength)obj).value);
        }

        public double ConvertTo(ForceTimeSquaredLength unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((ForceTimeSquaredLength)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new ForceTimeSquaredLength(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new ForceTimeSquaredLength(value + ((ForceTimeSquaredLength)x).value);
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
            return obj is ForceTimeSquaredLength other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
