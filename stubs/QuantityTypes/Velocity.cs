// Stand-in for the QuantityTypes library (namespace QuantityTypes): a velocity, held in metres per second.
using System;

namespace QuantityTypes
{
    public struct Velocity : IQuantity<Velocity>, IFormattable, IComparable
    {
        private double value;

        public Velocity(double value)
        {
            this.value = value;
        }

        [Unit("m/s", true)]
        public static Velocity MetrePerSecond { get { return new Velocity(1); } }

        [Unit("km/h")]
        public static Velocity KilometrePerHour { get { return new Velocity(1 / 3.6); } }

        [Unit("knot")]
        public static Velocity Knot { get { return new Velocity(1852.0 / 3600); } }

        public double Value
        {
            get { return value; }
        }

        public static Velocity Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Velocity result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Velocity operator *(double x, Velocity y)
        {
            return new Velocity(x * y.value);
        }

        public static Velocity operator *(Velocity x, double y)
        {
            return new Velocity(x.value * y);
        }

        public static Velocity operator /(Velocity x, double y)
        {
            return new Velocity(x.value / y);
        }

        public static double operator /(Velocity x, Velocity y)
        {
            return x.value / y.value;
        }

        public static Velocity operator +(Velocity x, Velocity y)
        {
            return new Velocity(x.value + y.value);
        }

        public static Velocity operator -(Velocity x, Velocity y)
        {
            return new Velocity(x.value - y.value);
        }


        public static bool operator ==(Velocity x, Velocity y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Velocity x, Velocity y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Velocity x, Velocity y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Velocity x, Velocity y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Velocity x, Velocity y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Velocity x, Velocity y)
        {
            return x.value >= y.value;
        }

        public static Velocity operator -(Velocity x)
        {
            return new Velocity(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Velocity)obj).value);
        }

        public double ConvertTo(Velocity unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Velocity)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Velocity(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Velocity(value + ((Velocity)x).value);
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
            return obj is Velocity other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
