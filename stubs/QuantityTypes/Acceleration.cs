// Stand-in for the QuantityTypes library (namespace QuantityTypes): an acceleration, held in metres per second squared.
using System;

namespace QuantityTypes
{
    public struct Acceleration : IQuantity<Acceleration>, IFormattable, IComparable
    {
        private double value;

        public Acceleration(double value)
        {
            this.value = value;
        }

        [Unit("m/s^2", true)]
        public static Acceleration MetrePerSecondSquared { get { return new Acceleration(1); } }

        /// <summary>
        /// Standard acceleration of gravity, 9.80665 m/s².
        /// </summary>
        public static Acceleration StandardGravity { get { return new Acceleration(9.80665); } }

        public double Value
        {
            get { return value; }
        }

        public static Acceleration Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Acceleration result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Acceleration operator *(double x, Acceleration y)
        {
            return new Acceleration(x * y.value);
        }

        public static Acceleration operator *(Acceleration x, double y)
        {
            return new Acceleration(x.value * y);
        }

        public static Acceleration operator /(Acceleration x, double y)
        {
            return new Acceleration(x.value / y);
        }

        public static double operator /(Acceleration x, Acceleration y)
        {
            return x.value / y.value;
        }

        public static Acceleration operator +(Acceleration x, Acceleration y)
        {
            return new Acceleration(x.value + y.value);
        }

        public static Acceleration operator -(Acceleration x, Acceleration y)
        {
            return new Acceleration(x.value - y.value);
        }


        public static bool operator ==(Acceleration x, Acceleration y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Acceleration x, Acceleration y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Acceleration x, Acceleration y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Acceleration x, Acceleration y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Acceleration x, Acceleration y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Acceleration x, Acceleration y)
        {
            return x.value >= y.value;
        }

        public static Acceleration operator -(Acceleration x)
        {
            return new Acceleration(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Acceleration)obj).value);
        }

        public double ConvertTo(Acceleration unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Acceleration)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Acceleration(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Acceleration(value + ((Acceleration)x).value);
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
            return obj is Acceleration other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
