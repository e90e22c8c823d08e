// Stand-in for the QuantityTypes library (namespace QuantityTypes): a length squared times a time, held in square metre seconds.
using System;

namespace QuantityTypes
{
    public struct LengthSquaredTime : IQuantity<LengthSquaredTime>, IFormattable, IComparable
    {
        private double value;

        public LengthSquaredTime(double value)
        {
            this.value = value;
        }

        [Unit("m^2*s", true)]
        public static LengthSquaredTime MeterSquaredSecond { get { return new LengthSquaredTime(1); } }

        public double Value
        {
            get { return value; }
        }

        public static LengthSquaredTime Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            LengthSquaredTime result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static LengthSquaredTime operator *(double x, LengthSquaredTime y)
        {
            return new LengthSquaredTime(x * y.value);
        }

        public static LengthSquaredTime operator *(LengthSquaredTime x, double y)
        {
            return new LengthSquaredTime(x.value * y);
        }

        public static LengthSquaredTime operator /(LengthSquaredTime x, double y)
        {
            return new LengthSquaredTime(x.value / y);
        }

        public static double operator /(LengthSquaredTime x, LengthSquaredTime y)
        {
            return x.value / y.value;
        }

        public static LengthSquaredTime operator +(LengthSquaredTime x, LengthSquaredTime y)
        {
            return new LengthSquaredTime(x.value + y.value);
        }

        public static LengthSquaredTime operator -(LengthSquaredTime x, LengthSquaredTime y)
        {
            return new LengthSquaredTime(x.value - y.value);
        }


        public static bool operator ==(LengthSquaredTime x, LengthSquaredTime y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(LengthSquaredTime x, LengthSquaredTime y)
        {
            return x.value != y.value;
        }

        public static bool operator <(LengthSquaredTime x, LengthSquaredTime y)
        {
            return x.value < y.value;
        }

        public static bool operator >(LengthSquaredTime x, LengthSquaredTime y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(LengthSquaredTime x, LengthSquaredTime y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(LengthSquaredTime x, LengthSquaredTime y)
        {
            return x.value >= y.value;
        }

        public static LengthSquaredTime operator -(LengthSquaredTime x)
        {
            return new LengthSquaredTime(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((LengthSquaredTime)obj).value);
        }

        public double ConvertTo(LengthSquaredTime unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((LengthSquaredTime)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new LengthSquaredTime(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new LengthSquaredTime(value + ((LengthSquaredTime)x).value);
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
            return obj is LengthSquaredTime other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
