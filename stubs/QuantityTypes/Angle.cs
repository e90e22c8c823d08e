// Stand-in for the QuantityTypes library (namespace QuantityTypes): an angle, held in radians.
using System;

namespace QuantityTypes
{
    /// <summary>
    /// Angle overrides neither Equals nor GetHashCode, unlike the other quantity stubs here and the
    /// library's Angle, which override both. So Equals(object) falls back to the default struct
    /// comparison of the value field, and boxed angles hash by that default rather than by
    /// value.GetHashCode().
    /// </summary>
    public struct Angle : IQuantity<Angle>, IFormattable, IComparable
    {
        private double value;

        public Angle(double value)
        {
            this.value = value;
        }

        [Unit("rad", true)]
        public static Angle Radian { get { return new Angle(1); } }

        [Unit("deg")]
        [Unit("°")]
        public static Angle Degree { get { return new Angle(Math.PI / 180); } }

        public double Value
        {
            get { return value; }
        }

        public static Angle FromDegree(double degrees) => degrees * Degree;

        /// <summary>Parses with the default unit provider.</summary>
        public static Angle Parse(string input)
        {
            return Parse(input, UnitProvider.Default);
        }

        public static Angle Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Angle result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Angle operator *(double x, Angle y)
        {
            return new Angle(x * y.value);
        }

        public static Angle operator *(Angle x, double y)
        {
            return new Angle(x.value * y);
        }

        public static Angle operator /(Angle x, double y)
        {
            return new Angle(x.value / y);
        }

        public static double operator /(Angle x, Angle y)
        {
            return x.value / y.value;
        }

        public static Angle operator +(Angle x, Angle y)
        {
            return new Angle(x.value + y.value);
        }

        public static Angle operator -(Angle x, Angle y)
        {
            return new Angle(x.value - y.value);
        }

        public static bool operator ==(Angle x, Angle y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Angle x, Angle y)
        {
            return x.value != y.value;
        }


        public static bool operator <(Angle x, Angle y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Angle x, Angle y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Angle x, Angle y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Angle x, Angle y)
        {
            return x.value >= y.value;
        }

        public static Angle operator -(Angle x)
        {
            return new Angle(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Angle)obj).value);
        }

        public double Cos()
        {
            return Math.Cos(value);
        }

        public double Sin()
        {
            return Math.Sin(value);
        }

        public double ConvertTo(Angle unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Angle)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Angle(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Angle(value + ((Angle)x).value);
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
    }
}
