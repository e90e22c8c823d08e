// Stand-in for the QuantityTypes library (namespace QuantityTypes): a temperature, held in kelvins.
using System;

namespace QuantityTypes
{
    public struct Temperature : IQuantity<Temperature>, IFormattable, IComparable
    {
        private double value;

        public Temperature(double value)
        {
            this.value = value;
        }

        [Unit("K", true)]
        public static Temperature Kelvin { get { return new Temperature(1); } }

        public double Value
        {
            get { return value; }
        }

        public static Temperature Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Temperature result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Temperature operator *(double x, Temperature y)
        {
            return new Temperature(x * y.value);
        }

        public static Temperature operator *(Temperature x, double y)
        {
            return new Temperature(x.value * y);
        }

        public static Temperature operator /(Temperature x, double y)
        {
            return new Temperature(x.value / y);
        }

        public static double operator /(Temperature x, Temperature y)
        {
            return x.value / y.value;
        }

        public static Temperature operator +(Temperature x, Temperature y)
        {
            return new Temperature(x.value + y.value);
        }

        public static Temperature operator -(Temperature x, Temperature y)
        {
            return new Temperature(x.value - y.value);
        }


        public static bool operator ==(Temperature x, Temperature y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Temperature x, Temperature y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Temperature x, Temperature y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Temperature x, Temperature y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Temperature x, Temperature y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Temperature x, Temperature y)
        {
            return x.value >= y.value;
        }

        public static Temperature operator -(Temperature x)
        {
            return new Temperature(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Temperature)obj).value);
        }

        public double ConvertTo(Temperature unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Temperature)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Temperature(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Temperature(value + ((Temperature)x).value);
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
            return obj is Temperature other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
