// Stand-in for the QuantityTypes library (namespace QuantityTypes): a density, held in kilograms per cubic metre.
using System;

namespace QuantityTypes
{
    public struct Density : IQuantity<Density>, IFormattable, IComparable
    {
        private double value;

        public Density(double value)
        {
            this.value = value;
        }

        [Unit("kg/m^3", true)]
        public static Density KilogramPerCubicMetre { get { return new Density(1); } }

        [Unit("t/m^3")]
        public static Density TonnePerCubicMetre { get { return new Density(1000); } }

        [Unit("g/mL")]
        public static Density GramPerMillilitre { get { return new Density(1000); } }

        [Unit("lb/ft^3")]
        public static Density PoundPerCubicFoot { get { return new Density(0.45359237 / 0.028316846592); } }

        [Unit("lb/in^3")]
        public static Density PoundPerCubicInch { get { return new Density(0.45359237 / 0.000016387064); } }

        public double Value
        {
            get { return value; }
        }

        public static Density Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Density result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Density operator *(double x, Density y)
        {
            return new Density(x * y.value);
        }

        public static Density operator *(Density x, double y)
        {
            return new Density(x.value * y);
        }

        public static Density operator /(Density x, double y)
        {
            return new Density(x.value / y);
        }

        public static double operator /(Density x, Density y)
        {
            return x.value / y.value;
        }

        public static Density operator +(Density x, Density y)
        {
            return new Density(x.value + y.value);
        }

        public static Density operator -(Density x, Density y)
        {
            return new Density(x.value - y.value);
        }


        public static bool operator ==(Density x, Density y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Density x, Density y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Density x, Density y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Density x, Density y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Density x, Density y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Density x, Density y)
        {
            return x.value >= y.value;
        }

        public static Density operator -(Density x)
        {
            return new Density(-x.value);
        }

        public static Mass operator *(Density x, Volume y)
        {
            return new Mass(x.Value * y.Value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Density)obj).value);
        }

        public double ConvertTo(Density unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Density)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Density(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Density(value + ((Density)x).value);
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
            return obj is Density other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
