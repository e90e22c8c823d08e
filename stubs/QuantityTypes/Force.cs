// Stand-in for the QuantityTypes library (namespace QuantityTypes): a force, held in newtons.
using System;

namespace QuantityTypes
{
    public struct Force : IQuantity<Force>, IFormattable, IComparable
    {
        private double value;

        public Force(double value)
        {
            this.value = value;
        }

        [Unit("N", true)]
        public static Force Newton { get { return new Force(1); } }

        [Unit("kgf")]
        public static Force KilogramForce { get { return new Force(9.80665); } }

        [Unit("kipf")]
        public static Force KipForce { get { return new Force(4448.2216152605); } }

        public double Value
        {
            get { return value; }
        }

        public static Force Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Force result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Force operator *(double x, Force y)
        {
            return new Force(x * y.value);
        }

        public static Force operator *(Force x, double y)
        {
            return new Force(x.value * y);
        }

        public static Force operator /(Force x, double y)
        {
            return new Force(x.value / y);
        }

        public static double operator /(Force x, Force y)
        {
            return x.value / y.value;
        }

        public static Force operator +(Force x, Force y)
        {
            return new Force(x.value + y.value);
        }

        public static Force operator -(Force x, Force y)
        {
            return new Force(x.value - y.value);
        }


        public static bool operator ==(Force x, Force y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Force x, Force y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Force x, Force y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Force x, Force y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Force x, Force y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Force x, Force y)
        {
            return x.value >= y.value;
        }

        public static Force operator -(Force x)
        {
            return new Force(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Force)obj).value);
        }

        public double ConvertTo(Force unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Force)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Force(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Force(value + ((Force)x).value);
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
            return obj is Force other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
