// Stand-in for the QuantityTypes library (namespace QuantityTypes): a rotational stiffness, held in newton metres per radian.
using System;

namespace QuantityTypes
{
    public struct RotationalStiffness : IQuantity<RotationalStiffness>, IFormattable, IComparable
    {
        private double value;

        public RotationalStiffness(double value)
        {
            this.value = value;
        }

        [Unit("N*m/rad", true)]
        public static RotationalStiffness NewtonMetrePerRadian { get { return new RotationalStiffness(1); } }

        public double Value
        {
            get { return value; }
        }

        public static RotationalStiffness Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            RotationalStiffness result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static RotationalStiffness operator *(double x, RotationalStiffness y)
        {
            return new RotationalStiffness(x * y.value);
        }

        public static RotationalStiffness operator *(RotationalStiffness x, double y)
        {
            return new RotationalStiffness(x.value * y);
        }

        public static RotationalStiffness operator /(RotationalStiffness x, double y)
        {
            return new RotationalStiffness(x.value / y);
        }

        public static double operator /(RotationalStiffness x, RotationalStiffness y)
        {
            return x.value / y.value;
        }

        public static RotationalStiffness operator +(RotationalStiffness x, RotationalStiffness y)
        {
            return new RotationalStiffness(x.value + y.value);
        }

        public static RotationalStiffness operator -(RotationalStiffness x, RotationalStiffness y)
        {
            return new RotationalStiffness(x.value - y.value);
        }


        public static bool operator ==(RotationalStiffness x, RotationalStiffness y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(RotationalStiffness x, RotationalStiffness y)
        {
            return x.value != y.value;
        }

        public static bool operator <(RotationalStiffness x, RotationalStiffness y)
        {
            return x.value < y.value;
        }

        public static bool operator >(RotationalStiffness x, RotationalStiffness y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(RotationalStiffness x, RotationalStiffness y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(RotationalStiffness x, RotationalStiffness y)
        {
            return x.value >= y.value;
        }

        public static RotationalStiffness operator -(RotationalStiffness x)
        {
            return new RotationalStiffness(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((RotationalStiffness)obj).value);
        }

        public double ConvertTo(RotationalStiffness unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((RotationalStiffness)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new RotationalStiffness(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new RotationalStiffness(value + ((RotationalStiffness)x).value);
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
            return obj is RotationalStiffness other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
