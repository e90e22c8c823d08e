// Stand-in for the QuantityTypes library (namespace QuantityTypes): a pressure, held in pascals.
using System;

namespace QuantityTypes
{
    public struct Pressure : IQuantity<Pressure>, IFormattable, IComparable
    {
        private double value;

        public Pressure(double value)
        {
            this.value = value;
        }

        [Unit("Pa", true)]
        public static Pressure Pascal { get { return new Pressure(1); } }

        [Unit("kPa")]
        public static Pressure Kilopascal { get { return new Pressure(1e3); } }

        [Unit("MPa")]
        public static Pressure Megapascal { get { return new Pressure(1e6); } }

        public double Value
        {
            get { return value; }
        }

        public static Pressure Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Pressure result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Pressure operator *(double x, Pressure y)
        {
            return new Pressure(x * y.value);
        }

        public static Pressure operator *(Pressure x, double y)
        {
            return new Pressure(x.value * y);
        }

        public static Pressure operator /(Pressure x, double y)
        {
            return new Pressure(x.value / y);
        }

        public static double operator /(Pressure x, Pressure y)
        {
            return x.value / y.value;
        }

        public static Pressure operator +(Pressure x, Pressure y)
        {
            return new Pressure(x.value + y.value);
        }

        public static Pressure operator -(Pressure x, Pressure y)
        {
            return new Pressure(x.value - y.value);
        }


        public static bool operator ==(Pressure x, Pressure y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Pressure x, Pressure y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Pressure x, Pressure y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Pressure x, Pressure y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Pressure x, Pressure y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Pressure x, Pressure y)
        {
            return x.value >= y.value;
        }

        public static Pressure operator -(Pressure x)
        {
            return new Pressure(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Pressure)obj).value);
        }

        public double ConvertTo(Pressure unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Pressure)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Pressure(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Pressure(value + ((Pressure)x).value);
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
            return obj is Pressure other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
