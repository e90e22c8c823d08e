// Stand-in for the QuantityTypes library (namespace QuantityTypes): a fraction, held in parts of one.
using System;

namespace QuantityTypes
{
    public struct Fraction : IQuantity<Fraction>, IFormattable, IComparable
    {
        private double value;

        public Fraction(double value)
        {
            this.value = value;
        }

        [Unit("", true)]
        public static Fraction Frac { get { return new Fraction(1); } }

        [Unit("%")]
        public static Fraction Percent { get { return new Fraction(0.01); } }

        [Unit("‰")]
        public static Fraction Permil { get { return new Fraction(0.001); } }

        [Unit("ppm")]
        public static Fraction PartPerMillion { get { return new Fraction(1e-6); } }

        public double Value
        {
            get { return value; }
        }

        public static Fraction Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Fraction result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        /// <summary>
        /// A plain number is a fraction of one (0.1 is 10 %).
        /// </summary>
        public static implicit operator Fraction(double value)
        {
            return new Fraction(value);
        }

        public static Fraction operator *(double x, Fraction y)
        {
            return new Fraction(x * y.value);
        }

        public static Fraction operator *(Fraction x, double y)
        {
            return new Fraction(x.value * y);
        }

        public static Fraction operator /(Fraction x, double y)
        {
            return new Fraction(x.value / y);
        }

        public static double operator /(Fraction x, Fraction y)
        {
            return x.value / y.value;
        }

        public static Fraction operator +(Fraction x, Fraction y)
        {
            return new Fraction(x.value + y.value);
        }

        public static Fraction operator -(Fraction x, Fraction y)
        {
            return new Fraction(x.value - y.value);
        }


        public static bool operator ==(Fraction x, Fraction y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Fraction x, Fraction y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Fraction x, Fraction y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Fraction x, Fraction y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Fraction x, Fraction y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Fraction x, Fraction y)
        {
            return x.value >= y.value;
        }

        public static Fraction operator -(Fraction x)
        {
            return new Fraction(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Fraction)obj).value);
        }

        public double ConvertTo(Fraction unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Fraction)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Fraction(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Fraction(value + ((Fraction)x).value);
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
            return obj is Fraction other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
