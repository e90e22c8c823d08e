// Stand-in for the QuantityTypes library (namespace QuantityTypes): a volume, held in cubic metres.
using System;

namespace QuantityTypes
{
    public struct Volume : IQuantity<Volume>, IFormattable, IComparable
    {
        private double value;

        public Volume(double value)
        {
            this.value = value;
        }

        [Unit("m^3", true)]
        public static Volume CubicMetre { get { return new Volume(1); } }

        [Unit("L")]
        public static Volume Litre { get { return new Volume(0.001); } }

        public double Value
        {
            get { return value; }
        }

        public static Volume Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Volume result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Volume operator *(double x, Volume y)
        {
            return new Volume(x * y.value);
        }

        public static Volume operator *(Volume x, double y)
        {
            return new Volume(x.value * y);
        }

        public static Volume operator /(Volume x, double y)
        {
            return new Volume(x.value / y);
        }

        public static double operator /(Volume x, Volume y)
        {
            return x.value / y.value;
        }

        public static Volume operator +(Volume x, Volume y)
        {
            return new Volume(x.value + y.value);
        }

        public static Volume operator -(Volume x, Volume y)
        {
            return new Volume(x.value - y.value);
        }


        public static bool operator ==(Volume x, Volume y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Volume x, Volume y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Volume x, Volume y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Volume x, Volume y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Volume x, Volume y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Volume x, Volume y)
        {
            return x.value >= y.value;
        }

        public static Volume operator -(Volume x)
        {
            return new Volume(-x.value);
        }

        public static Mass operator *(Volume x, Density y)
        {
            return new Mass(x.Value * y.Value);
        }

        public static Area operator /(Volume x, Length y)
        {
            return new Area(x.Value / y.Value);
        }

        public static Length operator /(Volume x, Area y)
        {
            return new Length(x.Value / y.Value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Volume)obj).value);
        }

        public double ConvertTo(Volume unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Volume)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Volume(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Volume(value + ((Volume)x).value);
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
            return obj is Volume other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
