// Stand-in for the QuantityTypes library (namespace QuantityTypes): a mass moment of inertia, held in kilogram square metres.
using System;

namespace QuantityTypes
{
    public struct MassMomentOfInertia : IQuantity<MassMomentOfInertia>, IFormattable, IComparable
    {
        private double value;

        public MassMomentOfInertia(double value)
        {
            this.value = value;
        }

        [Unit("kg*m^2", true)]
        public static MassMomentOfInertia KilogramMetreSquared { get { return new MassMomentOfInertia(1); } }

        public double Value
        {
            get { return value; }
        }

        public static MassMomentOfInertia Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            MassMomentOfInertia result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static MassMomentOfInertia operator *(double x, MassMomentOfInertia y)
        {
            return new MassMomentOfInertia(x * y.value);
        }

        public static MassMomentOfInertia operator *(MassMomentOfInertia x, double y)
        {
            return new MassMomentOfInertia(x.value * y);
        }

        public static MassMomentOfInertia operator /(MassMomentOfInertia x, double y)
        {
            return new MassMomentOfInertia(x.value / y);
        }

        public static double operator /(MassMomentOfInertia x, MassMomentOfInertia y)
        {
            return x.value / y.value;
        }

        public static MassMomentOfInertia operator +(MassMomentOfInertia x, MassMomentOfInertia y)
        {
            return new MassMomentOfInertia(x.value + y.value);
        }

        public static MassMomentOfInertia operator -(MassMomentOfInertia x, MassMomentOfInertia y)
        {
            return new MassMomentOfInertia(x.value - y.value);
        }


        public static bool operator ==(MassMomentOfInertia x, MassMomentOfInertia y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(MassMomentOfInertia x, MassMomentOfInertia y)
        {
            return x.value != y.value;
        }

        public static bool operator <(MassMomentOfInertia x, MassMomentOfInertia y)
        {
            return x.value < y.value;
        }

        public static bool operator >(MassMomentOfInertia x, MassMomentOfInertia y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(MassMomentOfInertia x, MassMomentOfInertia y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(MassMomentOfInertia x, MassMomentOfInertia y)
        {
            return x.value >= y.value;
        }

        public static MassMomentOfInertia operator -(MassMomentOfInertia x)
        {
            return new MassMomentOfInertia(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((MassMomentOfInertia)obj).value);
        }

        public double ConvertTo(MassMomentOfInertia unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((MassMomentOfInertia)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new MassMomentOfInertia(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new MassMomentOfInertia(value + ((MassMomentOfInertia)x).value);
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
            return obj is MassMomentOfInertia other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
