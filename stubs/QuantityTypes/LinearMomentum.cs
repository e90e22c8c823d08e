// Stand-in for the QuantityTypes library (namespace QuantityTypes): a linear momentum (force times time), held in newton seconds.
using System;

namespace QuantityTypes
{
    public struct LinearMomentum : IQuantity<LinearMomentum>, IFormattable, IComparable
    {
        private double value;

        public LinearMomentum(double value)
        {
            this.value = value;
        }

        [Unit("N*s", true)]
        public static LinearMomentum NewtonSecond { get { return new LinearMomentum(1); } }

        public double Value
        {
            get { return value; }
        }

        public static LinearMomentum Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            LinearMomentum result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static LinearMomentum operator *(double x, LinearMomentum y)
        {
            return new LinearMomentum(x * y.value);
        }

        public static LinearMomentum operator *(LinearMomentum x, double y)
        {
            return new LinearMomentum(x.value * y);
        }

        public static LinearMomentum operator /(LinearMomentum x, double y)
        {
            return new LinearMomentum(x.value / y);
        }

        public static double operator /(LinearMomentum x, LinearMomentum y)
        {
            return x.value / y.value;
        }

        public static LinearMomentum operator +(LinearMomentum x, LinearMomentum y)
        {
            return new LinearMomentum(x.value + y.value);
        }

        public static LinearMomentum operator -(LinearMomentum x, LinearMomentum y)
        {
            return new LinearMomentum(x.value - y.value);
        }


        public static bool operator ==(LinearMomentum x, LinearMomentum y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(LinearMomentum x, LinearMomentum y)
        {
            return x.value != y.value;
        }

        public static bool operator <(LinearMomentum x, LinearMomentum y)
        {
            return x.value < y.value;
        }

        public static bool operator >(LinearMomentum x, LinearMomentum y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(LinearMomentum x, LinearMomentum y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(LinearMomentum x, LinearMomentum y)
        {
            return x.value >= y.value;
        }

        public static LinearMomentum operator -(LinearMomentum x)
        {
            return new LinearMomentum(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((LinearMomentum)obj).value);
        }

        public double ConvertTo(LinearMomentum unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((LinearMomentum)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new LinearMomentum(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new LinearMomentum(value + ((LinearMomentum)x).value);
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
            return obj is LinearMomentum other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
