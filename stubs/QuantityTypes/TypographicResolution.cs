// Stand-in for the QuantityTypes library (namespace QuantityTypes): a typographic resolution, held in dots per metre.
using System;

namespace QuantityTypes
{
    public struct TypographicResolution : IQuantity<TypographicResolution>, IFormattable, IComparable
    {
        private double value;

        public TypographicResolution(double value)
        {
            this.value = value;
        }

        [Unit("dpi", true)]
        public static TypographicResolution DotsPerInch { get { return new TypographicResolution(1 / 0.0254); } }

        public double Value
        {
            get { return value; }
        }

        public static TypographicResolution Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            TypographicResolution result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static TypographicResolution operator *(double x, TypographicResolution y)
        {
            return new TypographicResolution(x * y.value);
        }

        public static TypographicResolution operator *(TypographicResolution x, double y)
        {
            return new TypographicResolution(x.value * y);
        }

        public static TypographicResolution operator /(TypographicResolution x, double y)
        {
            return new TypographicResolution(x.value / y);
        }

        public static double operator /(TypographicResolution x, TypographicResolution y)
        {
            return x.value / y.value;
        }

        public static TypographicResolution operator +(TypographicResolution x, TypographicResolution y)
        {
            return new TypographicResolution(x.value + y.value);
        }

        public static TypographicResolution operator -(TypographicResolution x, TypographicResolution y)
        {
            return new TypographicResolution(x.value - y.value);
        }


        public static bool operator ==(TypographicResolution x, TypographicResolution y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(TypographicResolution x, TypographicResolution y)
        {
            return x.value != y.value;
        }

        public static bool operator <(TypographicResolution x, TypographicResolution y)
        {
            return x.value < y.value;
        }

        public static bool operator >(TypographicResolution x, TypographicResolution y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(TypographicResolution x, TypographicResolution y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(TypographicResolution x, TypographicResolution y)
        {
            return x.value >= y.value;
        }

        public static TypographicResolution operator -(TypographicResolution x)
        {
            return new TypographicResolution(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((TypographicResolution)obj).value);
        }

        public double ConvertTo(TypographicResolution unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((TypographicResolution)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new TypographicResolution(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new TypographicResolution(value + ((TypographicResolution)x).value);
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
            return obj is TypographicResolution other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
