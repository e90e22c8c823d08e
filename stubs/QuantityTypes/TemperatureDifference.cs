// Stand-in for the QuantityTypes library (namespace QuantityTypes): a temperature difference, held in kelvins.
using System;

namespace QuantityTypes
{
    public struct TemperatureDifference : IQuantity<TemperatureDifference>, IFormattable, IComparable
    {
        private double value;

        public TemperatureDifference(double value)
        {
            this.value = value;
        }

        [Unit("K", true)]
        public static TemperatureDifference Kelvin { get { return new TemperatureDifference(1); } }

        public double Value
        {
            get { return value; }
        }

        public static TemperatureDifference Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            TemperatureDifference result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static TemperatureDifference operator *(double x, TemperatureDifference y)
        {
            return new TemperatureDifference(x * y.value);
        }

        public static TemperatureDifference operator *(TemperatureDifference x, double y)
        {
            return new TemperatureDifference(x.value * y);
        }

        public static TemperatureDifference operator /(TemperatureDifference x, double y)
        {
            return new TemperatureDifference(x.value / y);
        }

        public static double operator /(TemperatureDifference x, TemperatureDifference y)
        {
            return x.value / y.value;
        }

        public static TemperatureDifference operator +(TemperatureDifference x, TemperatureDifference y)
        {
            return new TemperatureDifference(x.value + y.value);
        }

        public static TemperatureDifference operator -(TemperatureDifference x, TemperatureDifference y)
        {
            return new TemperatureDifference(x.value - y.value);
        }


        public static bool operator ==(TemperatureDifference x, TemperatureDifference y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(TemperatureDifference x, TemperatureDifference y)
        {
            return x.value != y.value;
        }

        public static bool operator <(TemperatureDifference x, TemperatureDifference y)
        {
            return x.value < y.value;
        }

        public static bool operator >(TemperatureDifference x, TemperatureDifference y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(TemperatureDifference x, TemperatureDifference y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(TemperatureDifference x, TemperatureDifference y)
        {
            return x.value >= y.value;
        }

        public static TemperatureDifference operator -(TemperatureDifference x)
        {
            return new TemperatureDifference(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((TemperatureDifference)obj).value);
        }

        public double ConvertTo(TemperatureDifference unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((TemperatureDifference)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new TemperatureDifference(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new TemperatureDifference(value + ((TemperatureDifference)x).value);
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
            return obj is TemperatureDifference other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
