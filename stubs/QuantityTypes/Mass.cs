// Stand-in for the QuantityTypes library (namespace QuantityTypes): a mass, held in kilograms.
using System;

namespace QuantityTypes
{
    public struct Mass : IQuantity<Mass>, IFormattable, IComparable
    {
        private double value;

        public Mass(double value)
        {
            this.value = value;
        }

        [Unit("kg", true)]
        public static Mass Kilogram { get { return new Mass(1); } }

        [Unit("tonne")]
        public static Mass Tonne { get { return new Mass(1000); } }

        [Unit("kips")]
        public static Mass Kips { get { return new Mass(453.59237); } }

        [Unit("lb")]
        public static Mass Pound { get { return new Mass(0.45359237); } }

        [Unit("slug")]
        public static Mass Slug { get { return new Mass(14.5939029372064); } }

        public double Value
        {
            get { return value; }
        }

        /// <summary>Parses with the default unit provider.</summary>
        public static Mass Parse(string input)
        {
            return Parse(input, UnitProvider.Default);
        }

        public static Mass Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Mass result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Mass operator *(double x, Mass y)
        {
            return new Mass(x * y.value);
        }

        public static Mass operator *(Mass x, double y)
        {
            return new Mass(x.value * y);
        }

        public static Mass operator /(Mass x, double y)
        {
            return new Mass(x.value / y);
        }

        public static double operator /(Mass x, Mass y)
        {
            return x.value / y.value;
        }

        public static Mass operator +(Mass x, Mass y)
        {
            return new Mass(x.value + y.value);
        }

        public static Mass operator -(Mass x, Mass y)
        {
            return new Mass(x.value - y.value);
        }


        public static bool operator ==(Mass x, Mass y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Mass x, Mass y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Mass x, Mass y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Mass x, Mass y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Mass x, Mass y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Mass x, Mass y)
        {
            return x.value >= y.value;
        }

        public static Mass operator -(Mass x)
        {
            return new Mass(-x.value);
        }

        public static Volume operator /(Mass x, Density y)
        {
            return new Volume(x.Value / y.Value);
        }

        public static Density operator /(Mass x, Volume y)
        {
            return new Density(x.Value / y.Value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Mass)obj).value);
        }

        public double ConvertTo(Mass unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Mass)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Mass(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Mass(value + ((Mass)x).value);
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
            return obj is Mass other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
